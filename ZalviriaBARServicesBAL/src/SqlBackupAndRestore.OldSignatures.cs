/*
 * Backs up SQL Server databases into a temporary work folder, compresses each backup through
 * ZipHelper, and records every resulting file and failure on the queue entry. It also restores a
 * backup file into a destination server. SQLDataBaseBackup takes an explicit list of database
 * names. BusySQLDataBackup finds databases by company code and adds a DISK1.CS info file built
 * from WriteBackupInfo and GetSQLVersion. On restore, RestoreSQLBackup takes the database name
 * from the backup file name and picks RestoreSQLData or AlterRestoreSQLData depending on
 * IsDatabaseExists. Both backup methods set queueDetail.Status from their success and failure
 * counts and return the success count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Services.DAL;
using Zalviria.Logging;

namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// SQLDatBackup is used for database backup and restore code
    /// </summary>
    public class SqlBackupAndRestore
    {
        #region PUBLIC METHODS

        /// <summary>
        /// Is database exist?
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public static bool IsDatabaseExists(string connectionString, string databaseName)
        {
            // Returns true only when sys.databases has a row for the name. Any exception is logged
            // and swallowed, so a failed connection or query also reports false rather than
            // throwing.
            string cmdText;
            bool result = false;
            List<string> databaseNames = new List<string>();
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader dataReader = null;
            try
            {
                // Only this connection is closed in finally; the command and reader are left to
                // the connection's close.
                con = new SqlConnection(connectionString);
                con.Open();
                cmdText = "select * from sys.databases d where name = @databaseName;";
                cmd = new SqlCommand(cmdText, con);
                // A null name is sent as an empty string, which matches no row, so the result is
                // false.
                cmd.Parameters.AddWithValue("@databaseName", (object)databaseName ?? string.Empty);
                dataReader = cmd.ExecuteReader();
                if (dataReader != null)
                {
                    if (dataReader.HasRows)
                    {
                        // HasRows alone is not relied on; a successful Read is what sets true.
                        if (dataReader.Read())
                        {
                            // Exist in here;
                            result = true;
                        }
                        else
                        {
                            result = false;
                            // Does not Exist in here;
                        }
                    }
                    else
                    {
                        result = false;
                        // Does not Exist in here;
                    }
                }
                else
                {
                    result = false;
                    // Does not Exist in here;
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
            // Still false here when the catch block ran, so callers cannot tell "missing" from
            // "could not check".
            return result;
        }

        /// <summary>
        /// This is used to Backup the SQLDataLBases
        /// </summary>
        /// <param name="backupSet"></param>
        /// <param name="queueDetail"></param>
        /// <param name="backupFileInfo"></param>
        /// <returns></returns>
        public static int SQLDataBaseBackup(EBackupSet backupSet,
            EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up each named database into its own timestamped subfolder, archives that
            // subfolder, and adds one EQueueDetailFiles per archive file (or one failure entry) to
            // queueDetail.Files. Returns how many databases were archived.
            SqlConnection con = null;
            string backupPath = string.Empty;
            int successDatabaseCount = 0;
            int failureDatabaseCount = 0;
            long compressedDataSize = 0;
            long actualDataSize = 0;
            EQueueDetailFiles queueDetailFile = null;
            string BackupWorkPath = string.Empty;
            try
            {
                // Replaces any files already on the queue entry, so only this run's results are
                // reported.
                queueDetail.Files = new List<EQueueDetailFiles>();
                BackupWorkPath = CommonBAL.GetTempDirectory();
                if (!Directory.Exists(BackupWorkPath))
                {
                    DirectoryInfo dispatchDatabasefullDirectory = Directory.CreateDirectory(BackupWorkPath);
                }
                // Names are split on any of , . ! ? ; : with empty parts dropped, so "Sales;Hr"
                // gives two names and "Sales.Hr" would also give two.
                string[] aryDatabaseNames = backupSet.Source.SQLDataBases.Split(
                    new String[] { ",", ".", "!", "?", ";", ":" },
                    StringSplitOptions.RemoveEmptyEntries);
                foreach (string database in aryDatabaseNames)
                {
                    // A new connection is opened for each database. The one from the previous pass
                    // is closed first, and the last one is closed in finally.
                    if (con != null)
                    {
                        con.Close();
                        con.Dispose();
                    }
                    con = new SqlConnection(backupSet.Source.ConnectionString);
                    con.Open();
                    // The millisecond timestamp keeps folders apart when the same database is
                    // backed up again within the same second, e.g. Sales-yyyy-MM-dd-HH-mm-ss-fff.
                    backupPath = BackupWorkPath + "\\" + database + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                    if (!Directory.Exists(backupPath))
                    {
                        DirectoryInfo dispatchDatabaseDirectory = Directory.CreateDirectory(backupPath);
                    }
                    // The name and target file are passed as parameters rather than spliced into
                    // the SQL text; with IncrementalBackup the command ends in WITH DIFFERENTIAL,
                    // otherwise a full backup is taken.
                    string backupCommand = "BACKUP DATABASE @databaseName TO DISK = @backupFile";
                    if (backupSet.Source.IncrementalBackup)
                    {
                        backupCommand += " WITH DIFFERENTIAL;";
                    }

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = con;
                    // Zero removes the command timeout, so a long backup is never cut off by the
                    // client.
                    cmd.CommandTimeout = 0;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = backupCommand;
                    cmd.Parameters.AddWithValue("@databaseName", database);
                    // Each database gets one file, <database>.bak, inside its own subfolder.
                    cmd.Parameters.AddWithValue("@backupFile", backupPath + "\\" + database + ".bak");
                    cmd.ExecuteNonQuery();
                    Thread.Sleep(1000);

                    DirectoryInfo di = new DirectoryInfo(backupPath);
                    // The uncompressed size is the total of every file under this database's
                    // subfolder, added to the running total across all databases.
                    actualDataSize += di.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    string destNBFileName = string.Empty;
                    bool isZipped = false;

                    // Get Settings Data
                    ESettings settings = new Settings().Load();

                    // For FTP, email and Google Drive, the archive call gets true and the
                    // per-destination size from settings; every other destination gets false and
                    // 0.
                    if (backupSet.Destination.DestinationType == BackupDestination.FTPServer)
                    {
                        isZipped = ZipHelper.AddToArchive(backupPath, string.Empty,
                            true, settings.FTPFileSize, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.Email)
                    {
                        isZipped = ZipHelper.AddToArchive(backupPath, string.Empty,
                            true, settings.EmailFileSize, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.GoogleDrive)
                    {
                        isZipped = ZipHelper.AddToArchive(backupPath, string.Empty,
                            true, settings.GoogleFileSize, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType == BackupDestination.SharedDrive)
                    {
                        // For a shared drive the archive is only made when the logon check returns
                        // true; otherwise isZipped stays false and the database is counted as a
                        // failure.
                        bool userLogged = SharedNetworkHelper.IsUserLoggedOn(backupSet.Destination.SharedDriveServer,
                            backupSet.Destination.SharedDriveUsername, backupSet.Destination.SharedDrivePassword);
                        if (userLogged)
                        {
                            isZipped = ZipHelper.AddToArchive(backupPath, string.Empty,
                            false, 0, backupSet.Extension, out destNBFileName, backupFileInfo);
                        }
                    }
                    else
                    {
                        isZipped = ZipHelper.AddToArchive(backupPath, string.Empty,
                            false, 0, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    // The archive's base file name is used as a prefix to find every output file
                    // it produced in the work folder, so e.g. "Sales_x.zip" picks up all files
                    // starting with "Sales_x".
                    if (isZipped)
                    {
                        string[] tempFiles = Directory.GetFiles(BackupWorkPath, Path.GetFileNameWithoutExtension(destNBFileName) + "*");
                        // The compressed size adds up every file matched by that prefix.
                        compressedDataSize += tempFiles.Sum(f => new FileInfo(f).Length);

                        foreach (string file in tempFiles)
                        {
                            // Each matched file becomes its own queue entry, all labelled with the
                            // database name and mapped to that file's full path.
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestBarFiles =
                                new List<KeyValuePair<string, string>>();
                            queueDetailFile.BARFilePath = file;
                            queueDetailFile.FileName = database;
                            queueDetailFile.TempDestBarFiles.Add(
                                new KeyValuePair<string, string>(database, file));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                        successDatabaseCount += 1;
                    }
                    else
                    {
                        // A failed database still gets one entry, with an empty file path in
                        // TempDestBarFiles and the error text taken from backupFileInfo.
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestBarFiles =
                            new List<KeyValuePair<string, string>>();
                        queueDetailFile.FileName = database;
                        queueDetailFile.BARFileName = Path.GetFileName(destNBFileName);
                        queueDetailFile.TempDestBarFiles.Add(
                            new KeyValuePair<string, string>(database, string.Empty));
                        queueDetailFile.Error = backupFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                        failureDatabaseCount += 1;
                    }
                    Thread.Sleep(1000);
                }
                // Totals are written only after the loop finishes; if an exception leaves the loop
                // early, the catch blocks do not set them.
                backupFileInfo.CompressedDataSize = compressedDataSize;
                backupFileInfo.ActualDataSize = actualDataSize;
                // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                if (successDatabaseCount == 0)
                {
                    // Fail
                    queueDetail.Status = (byte)EBackupStatus.Fail;
                    // The status follows from the two counts. With no success, it is Fail. With
                    // any failure beside a success, for example 3 successes and 1 failure, it is
                    // Retry (5), the value the console lists as partial. With only successes, it
                    // is Partial (3), the value the console lists as succeeded.
                    BackupWorkPath = string.Empty;
                }
                else if(failureDatabaseCount != 0)
                {
                    // 5 - Re-try
                    queueDetail.Status = (byte)EBackupStatus.Retry;
                }
                else if (successDatabaseCount > failureDatabaseCount &&
                    failureDatabaseCount == 0)
                {
                    // Partial
                    queueDetail.Status = (byte)EBackupStatus.Partial;
                }
            }
            catch (SqlException ex)
            {
                // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                queueDetail.Status = (byte)EBackupStatus.Fail;
                // Only for SQL errors is the current database's subfolder cleared and deleted;
                // backupPath is the folder of the database being processed when the error
                // occurred.
                if (!string.IsNullOrEmpty(backupPath))
                {
                    SharedNetworkHelper.ClearDirectory(backupPath, true);
                    Directory.Delete(backupPath, true);
                }
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            catch (Exception ex)
            {
                // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                queueDetail.Status = (byte)EBackupStatus.Fail;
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
            // On an exception this is the count reached before the failure, while Status has
            // already been set to Fail.
            return successDatabaseCount;
        }

        /// <summary>
        /// Backup the busy company database and writes the file
        /// </summary>
        /// <param name="backupSet"></param>
        /// <param name="queueDetail"></param>
        /// <param name="backupFileInfo"></param>
        public static int BusySQLDataBackup(EBackupSet backupSet, EQueueDetail queueDetail, 
            EBackupFileInfo backupFileInfo)
        {
            // Backs up the databases of each company code over one shared connection, writes a
            // DISK1.CS info file next to them, archives each company folder, and records the
            // results on queueDetail.Files. queueDetail.Files must already be non-null, since this
            // method does not create it.
            SqlConnection con = null;
            string databaseBackupPath = string.Empty;
            int successBackupCount = 0;
            int failureBackupCount = 0;
            long compressedDataSize = 0;
            long actualDataSize = 0;
            EQueueDetailFiles queueDetailFile = null;
            string BackupWorkPath = string.Empty;
            try
            {
                BackupWorkPath =  CommonBAL.GetTempDirectory();
                if (!Directory.Exists(BackupWorkPath))
                {
                    DirectoryInfo dispatchDatabasefullDirectory = Directory.CreateDirectory(BackupWorkPath);
                }
                // Codes split on the same punctuation set as the database names in
                // SQLDataBaseBackup. Company names split on ; only.
                string[] aryCompanyCodes = backupSet.Source.CompanyCodes.Split(
                    new String[] { ",", ".", "!", "?", ";", ":" }, StringSplitOptions.RemoveEmptyEntries);
                // Names are matched to codes by position through key, so the i-th name must belong
                // to the i-th code.
                string[] aryComapnyNames = backupSet.Source.CompanyNames.Split(
                    new String[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                // The first three ;-separated parts of the source string are read as server, user
                // id and password. For "srv;usr;pwd" the string becomes Data Source = srv ; User
                // Id=usr; Password=pwd.
                string[] arySource = backupSet.Source.ConnectionString.Split(
                    new char[] { ';' });
                string cnnString = @" Data Source = {0} ; User Id={1}; Password={2}";
                cnnString = string.Format(cnnString, arySource[0], arySource[1], arySource[2]);
                con = new SqlConnection(cnnString);
                con.Open();
                // The server version is read once and written into every company's info file.
                string sqlVersion = GetSQLVersion(con);
                int key = 0;
                foreach (string compcode in aryCompanyCodes)
                {
                    // One folder per company code, named with the code and a millisecond
                    // timestamp; all of that company's databases go into it.
                    databaseBackupPath = BackupWorkPath + "\\" + 
                        compcode + "-" + 
                        DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                    if (!Directory.Exists(databaseBackupPath))
                    {
                        DirectoryInfo dispatchDatabaseDirectory = Directory.CreateDirectory(databaseBackupPath);
                    }

                    // When the lookup fails it returns an empty list, so no backup runs but the
                    // folder is still measured, described and archived.
                    List<string> lstDBName = GetDatabases(compcode, con);
                    foreach (string resDBName in lstDBName)
                    {

                        // WITH INIT overwrites any backup sets already in the target file. The
                        // file is named after the database with no extension.
                        string backupCommand = "BACKUP DATABASE @databaseName TO DISK = @backupFile WITH INIT";
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = con;
                        cmd.CommandTimeout = 0;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = backupCommand;
                        cmd.Parameters.AddWithValue("@databaseName", resDBName);
                        cmd.Parameters.AddWithValue("@backupFile", databaseBackupPath + "\\" + resDBName);
                        cmd.ExecuteNonQuery();
                        Thread.Sleep(1000);
                    }
                    DirectoryInfo di = new DirectoryInfo(databaseBackupPath);
                    // The size is measured before DISK1.CS is written, so the info file is not
                    // counted in the uncompressed total.
                    actualDataSize += di.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    WriteBackupInfo(databaseBackupPath, sqlVersion, compcode, aryComapnyNames[key]);
                    Thread.Sleep(1000);
                    string destNBFileName = string.Empty;
                    bool isZipped = false;

                    // Get Settings Data
                    ESettings settings = new Settings().Load();

                    // Unlike SQLDataBaseBackup, a shared drive falls to the final branch here,
                    // with no logon check.
                    if (backupSet.Destination.DestinationType ==  BackupDestination.FTPServer)
                    {
                        isZipped = ZipHelper.AddToArchive(databaseBackupPath, string.Empty,
                            true, settings.FTPFileSize, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType ==  BackupDestination.Email)
                    {
                        isZipped = ZipHelper.AddToArchive(databaseBackupPath, string.Empty,
                            true, settings.EmailFileSize, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    else if (backupSet.Destination.DestinationType ==  BackupDestination.GoogleDrive)
                    {
                        isZipped = ZipHelper.AddToArchive(databaseBackupPath, string.Empty,
                            true, settings.GoogleFileSize, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    else
                    {
                        isZipped = ZipHelper.AddToArchive(databaseBackupPath, string.Empty,
                            false, 0, backupSet.Extension, out destNBFileName, backupFileInfo);
                    }
                    if (isZipped)
                    {
                        // Output files are found by the archive's base-name prefix, as in
                        // SQLDataBaseBackup, and each one becomes an entry labelled with the
                        // company code.
                        string[] tempFiles = Directory.GetFiles(BackupWorkPath, Path.GetFileNameWithoutExtension(destNBFileName) + "*");
                        compressedDataSize += tempFiles.Sum(f => new FileInfo(f).Length);

                        foreach (string file in tempFiles)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestBarFiles = 
                                new List<KeyValuePair<string, string>>();
                            queueDetailFile.BARFilePath = file;
                            queueDetailFile.FileName = compcode;
                            queueDetailFile.TempDestBarFiles.Add(
                                new KeyValuePair<string, string>(compcode, file));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                        successBackupCount += 1;
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestBarFiles =
                            new List<KeyValuePair<string, string>>();
                        queueDetailFile.BARFileName = Path.GetFileName(destNBFileName);
                        queueDetailFile.FileName = compcode;
                        queueDetailFile.TempDestBarFiles.Add(
                            new KeyValuePair<string, string>(compcode, string.Empty));
                        queueDetailFile.Error = backupFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                        failureBackupCount += 1;
                    }
                    Thread.Sleep(1000);
                    // key moves on once per company code, whether the archive succeeded or not, so
                    // it keeps step with the names array.
                    key++;
                }
                // The status rule is the same as in SQLDataBaseBackup: no success gives Fail, a
                // mix gives Retry, only successes give Partial.
                backupFileInfo.CompressedDataSize = compressedDataSize;
                backupFileInfo.ActualDataSize = actualDataSize;
                // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                if (successBackupCount == 0)
                {
                    // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                    queueDetail.Status = (byte)EBackupStatus.Fail;
                    BackupWorkPath = string.Empty;
                }
                else if (failureBackupCount != 0)
                {
                    // 5 - Re-try
                    queueDetail.Status = (byte)EBackupStatus.Retry;
                }
                else if (successBackupCount > failureBackupCount &&
                    failureBackupCount == 0)
                {
                    // Partial
                    queueDetail.Status = (byte)EBackupStatus.Partial;
                }
            }
            catch (SqlException ex)
            {
                // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                queueDetail.Status = (byte)EBackupStatus.Fail;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            catch (Exception ex)
            {
                // 0 - Waiting, 1 - Processing, 2- Sucess, 3 - Partial, 4 - Fail, 5 - Re-try
                queueDetail.Status = (byte)EBackupStatus.Fail;
                // Here the current company folder is removed for non-SQL errors; SQL errors leave
                // it in place.
                if (!string.IsNullOrEmpty(databaseBackupPath))
                {
                    SharedNetworkHelper.ClearDirectory(databaseBackupPath, true);
                    Directory.Delete(databaseBackupPath, true);
                }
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
            // The count of company codes archived before any failure.
            return successBackupCount;
        }

        #endregion PUBLIC METHODS

        #region PRIVATE METHODS

        /// <summary>
        /// Creating the Version file
        /// </summary>
        /// <param name="destPath"></param>
        /// <param name="sqlVersion"></param>
        /// <param name="compCode"></param>
        /// <param name="compName"></param>
        private static void WriteBackupInfo(string destPath, string sqlVersion, string compCode, string compName)
        {
            try
            {
                string datFilePath = string.Empty;
                // The info file always has the fixed name DISK1.CS inside the company folder.
                datFilePath = destPath + "\\DISK1.CS";
                string strText = string.Empty;

                // Fields are joined by the char 255 separator in this order: company name, "0",
                // "0", the current date as dd-MM-yyyy, "Busy" plus the code, "BUSY", an empty
                // field, and the SQL version.
                strText = compName;
                strText += 'ÿ'; //char int - 255
                strText += "0";
                strText += 'ÿ'; //char int - 255 

                strText += "0";
                strText += 'ÿ'; //char int - 255 

                strText += DateTime.Now.Date.ToString("dd-MM-yyyy");
                strText += 'ÿ'; //char int - 255 

                // "Busy" and the code are joined with no separator, so code A1 gives "BusyA1", the
                // same prefix GetDatabases searches for.
                strText += "Busy";
                strText += compCode;
                strText += 'ÿ'; //char int - 255 

                strText += "BUSY";
                strText += 'ÿ'; //char int - 255 

                // Two separators in a row leave an empty field before the version.
                strText += 'ÿ'; //char int - 255 
                strText += sqlVersion;


                // Written with Encoding.Default, so the bytes written for the separator depend on
                // that encoding.
                System.IO.File.WriteAllText(datFilePath, strText, System.Text.Encoding.Default);
            }
            catch (Exception ex)
            {
                // A write failure is only logged; the backup continues without the info file.
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Getting sql verion by using connection
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        private static string GetSQLVersion(SqlConnection con)
        {
            string filterStr = string.Empty;
            try
            {
                string qry = string.Empty;
                // Returns the fourth space-separated token of @@VERSION, or an empty string when
                // there are fewer than four tokens or the query fails.
                qry = @"SELECT @@Version AS 'Version'";
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = qry;
                string strVersion = string.Empty;
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // When several rows were read, the last one would win; @@VERSION yields one.
                    strVersion = (string)reader.GetValue(0);
                }
                // Splitting on single spaces leaves empty tokens where spaces repeat. So when
                // index 3 is empty, the token after it (index 4) is used.
                string[] strSplit = strVersion.Split(new char[] { ' ' });
                if (strSplit.Length > 3)
                {
                    if (string.IsNullOrWhiteSpace(strSplit[3]))
                    {
                        filterStr = strSplit[4];
                    }
                    else
                    {
                        filterStr = strSplit[3];
                    }
                }
                reader.Close();
                reader.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            // Empty on any failure, and it is then written as an empty last field of DISK1.CS.
            return filterStr;
        }

        /// <summary>
        /// Get databases
        /// </summary>
        /// <param name="compCode"></param>
        /// <param name="con"></param>
        /// <returns></returns>
        private static List<string> GetDatabases(string compCode, SqlConnection con)
        {
            List<string> strList = new List<string>();
            try
            {
                string qry = string.Empty;
                // Matches names that start with Busy, then the code, then one character, then
                // "db", then anything. In LIKE, _ matches any single character and % any run; for
                // code A1 the pattern is BusyA1_db%.
                qry = @"SELECT NAME FROM SYSDATABASES WHERE NAME LIKE 'Busy' + @compCode + '_db%'";
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = qry;
                // A null code is sent as an empty string, giving the pattern Busy_db%.
                cmd.Parameters.AddWithValue("@compCode", (object)compCode ?? string.Empty);
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    strList.Add((string)reader.GetValue(0));
                }
                reader.Close();
                reader.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            // Empty when nothing matched or when the query threw, since the exception is only
            // logged.
            return strList;
        }

        /// <summary>
        /// Alter restore SQL data
        /// </summary>
        /// <param name="restoreSet"></param>
        /// <param name="databaseName"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool AlterRestoreSQLData(ERestoreSet restoreSet, string databaseName, string path)
        {
            bool success = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            try
            {


                // Restores over a database that already exists. It moves the data and log files to
                // the server's default folders, with single-user mode held around the restore.
                // Errors are logged and rethrown.
                con = new SqlConnection(restoreSet.Destination.ConnectionString);
                con.Open();

                string defaultPath = string.Empty;
                string defaultLogPath = string.Empty;
                string databaseToInstall = databaseName;
                string filePath = path;

                // Switches this connection to master so the later ALTER and RESTORE statements do
                // not run from inside the target database.
                string useCommand = "USE master";
                cmd = new SqlCommand();
                cmd.CommandText = useCommand;
                ExecuteCommand(con, cmd);

                int exists = 0;

                string cmdText =
                    "SET NOCOUNT OFF; SELECT COUNT(*) FROM master.dbo.sysdatabases where name=@databaseName";
                using (cmd = new SqlCommand(cmdText, con))
                {
                    cmd.Parameters.AddWithValue("@databaseName", (object)databaseToInstall ?? string.Empty);
                    exists = Convert.ToInt32(cmd.ExecuteScalar());	//Can use ExecuteScalar to get the count
                }
                // The database is created empty when missing, so the ALTER DATABASE statements
                // below have a target.
                if (exists == 0)
                {
                    //should create a blank database to get the paths can set if it is not created
                    string strSQLDataBase = "CREATE DATABASE " + QuoteIdentifier(databaseToInstall);
                    using (cmd = new SqlCommand())
                    {
                        cmd.CommandText = strSQLDataBase;
                        ExecuteCommand(con, cmd);
                    }
                }

                // The SMO Server object is used to read the server's default data and log folders.
                using (var con2 = new SqlConnection(restoreSet.Destination.ConnectionString))
                {
                    Microsoft.SqlServer.Management.Common.ServerConnection
                            serverConnection = new Microsoft.SqlServer.Management.Common.ServerConnection((SqlConnection)con2);
                    //Connection for getting the default mdf and ldf path.

                    Microsoft.SqlServer.Management.Smo.Server
                            srvSQL = new Microsoft.SqlServer.Management.Smo.Server(serverConnection);

                    // When no default data folder is set, the folder of master's data file is used
                    // instead.
                    if (string.IsNullOrEmpty(srvSQL.Settings.DefaultFile))
                    {
                        defaultPath = srvSQL.MasterDBPath;
                    }
                    else
                    {
                        defaultPath = srvSQL.Settings.DefaultFile;
                    }
                    // Same fallback for the log folder, using master's log folder.
                    if (string.IsNullOrEmpty(srvSQL.Settings.DefaultLog))
                    {
                        defaultLogPath = srvSQL.MasterDBLogPath;
                    }
                    else
                    {
                        defaultLogPath = srvSQL.Settings.DefaultLog;
                    }

                    Microsoft.SqlServer.Management.Common.ServerConnection serverConnection1 =
                    new Microsoft.SqlServer.Management.Common.ServerConnection((SqlConnection)con);
                    Microsoft.SqlServer.Management.Smo.Server srvSQL1 = new Microsoft.SqlServer.Management.Smo.Server(serverConnection1);

                    // Single_User with Rollback Immediate ends other sessions and rolls back their
                    // open work, so RESTORE can take the database.
                    string strResolve = @"ALTER DATABASE {0} SET Single_User WITH Rollback Immediate";
                    strResolve = string.Format(strResolve, QuoteIdentifier(databaseToInstall));
                    using (cmd = new SqlCommand())
                    {
                        cmd.CommandText = strResolve;
                        ExecuteCommand(con, cmd);
                    }
                    //ADD THE DATA TO THE NEW DATABASE.
                    string strNewDB = "RESTORE Database @databaseName FROM DISK = @filePath WITH  FILE = 1 ,MOVE @dataName TO @dataFile ,MOVE @logName TO @logFile ,NOUNLOAD,  REPLACE ";

                    // The backup's logical files are expected to be named <db> and <db>_log. They
                    // are moved to <default data folder>\<db>_db.mdf and <default log
                    // folder>\<db>_db_log.LDF; e.g. Sales goes to ...\Sales_db.mdf and
                    // ...\Sales_db_log.LDF.
                    using (cmd = new SqlCommand())
                    {
                        cmd.CommandText = strNewDB;
                        cmd.Parameters.AddWithValue("@databaseName", databaseToInstall);
                        cmd.Parameters.AddWithValue("@filePath", (object)filePath ?? string.Empty);
                        cmd.Parameters.AddWithValue("@dataName", databaseToInstall);
                        cmd.Parameters.AddWithValue("@dataFile", defaultPath + @"\" + databaseToInstall + "_db.mdf");
                        cmd.Parameters.AddWithValue("@logName", databaseToInstall + "_log");
                        cmd.Parameters.AddWithValue("@logFile", defaultLogPath + @"\" + databaseToInstall + "_db_log.LDF");
                        ExecuteCommand(con, cmd);
                    }

                    // Returns the database to normal multi-user access once the restore has
                    // finished.
                    strResolve = @"ALTER DATABASE {0} SET Multi_User";
                    strResolve = string.Format(strResolve, QuoteIdentifier(databaseToInstall));
                    using (cmd = new SqlCommand())
                    {
                        cmd.CommandText = strResolve;
                        ExecuteCommand(con, cmd);
                    }
                    success = true;
                }

            }
            catch (Exception ex)
            {
                success = false;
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
            return success;
        }

        /// <summary>
        /// Delete existing database
        /// </summary>
        /// <param name="restoreSet"></param>
        /// <param name="databasePath"></param>
        /// <returns></returns>
        public bool DeleteExistingDatabase(ERestoreSet restoreSet, string databasePath)
        {
            bool success = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            try
            {
                // The database name is the backup file name without folder or extension, e.g.
                // C:\x\Sales.bak gives Sales.
                string databaseName = System.IO.Path.GetFileNameWithoutExtension(databasePath);
                bool isDatabaseExists = SqlBackupAndRestore.IsDatabaseExists(restoreSet.Destination.ConnectionString,
                    databaseName);
                // Returns false without touching the server when the database is not found or the
                // check failed.
                if (isDatabaseExists)
                {
                    con = new SqlConnection(restoreSet.Destination.ConnectionString);
                    con.Open();

                    // DROP DATABASE cannot take a parameter for the name, so the name is
                    // bracket-quoted into the text.
                    string useCmdtxt = "DROP DATABASE {0};";
                    useCmdtxt = string.Format(useCmdtxt,
                       QuoteIdentifier(databaseName));
                    cmd = new SqlCommand();
                    cmd.CommandText = useCmdtxt;
                    ExecuteCommand(con, cmd);

                    con.Close();
                    success = true;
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
            // True only when the DROP ran without error; errors are rethrown after logging.
            return success;
        }

        /// <summary>
        /// Restore SQL data
        /// </summary>
        /// <param name="restoreSet"></param>
        /// <param name="databaseName"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool RestoreSQLData(ERestoreSet restoreSet, string databaseName, string path)
        {
            bool success = false;
            SqlConnection con = null;
            SqlCommand cmd = null;
            string useCmdtxt = string.Empty;
            try
            {
                con = new SqlConnection(restoreSet.Destination.ConnectionString);
                con.Open();

                // Used when the database does not exist yet. With no MOVE clause, the files go to
                // the paths recorded in the backup, and REPLACE allows the restore to proceed over
                // existing files.
                useCmdtxt = "Restore DATABASE @databaseName FROM DISK = @filePath WITH REPLACE;";
                cmd = new SqlCommand();
                cmd.CommandText = useCmdtxt;
                cmd.Parameters.AddWithValue("@databaseName", (object)databaseName ?? string.Empty);
                cmd.Parameters.AddWithValue("@filePath", (object)path ?? string.Empty);
                ExecuteCommand(con, cmd);

                con.Close();
                success = true;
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
            return success;
        }

        /// <summary>
        /// Restore SQL backup
        /// </summary>
        /// <param name="restoreSets"></param>
        /// <param name="restoreFilePath"></param>
        /// <returns></returns>
        public bool RestoreSQLBackup(ERestoreSet restoreSets, string restoreFilePath)
        {
            string strPath = string.Empty;
            bool success = false;
            string databaseName = string.Empty;
            try
            {
                // The target name comes from the file name, so Sales.bak restores into a database
                // named Sales.
                databaseName = System.IO.Path.GetFileNameWithoutExtension(restoreFilePath);
                bool isDatabaseExists = SqlBackupAndRestore.IsDatabaseExists(restoreSets.Destination.ConnectionString,
                    databaseName);
                // A database that does not exist takes the plain restore; an existing one takes
                // the path that forces single-user mode and relocates files.
                if (!isDatabaseExists)
                {
                    success = RestoreSQLData(restoreSets, databaseName, restoreFilePath);
                }
                else
                {
                    success = AlterRestoreSQLData(restoreSets, databaseName, restoreFilePath);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return success;
        }

        /// <summary>
        /// Execute command
        /// </summary>
        /// <param name="con"></param>
        /// <param name="cmd"></param>
        private void ExecuteCommand(SqlConnection con, SqlCommand cmd)
        {
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // Zero removes the client timeout for every command run through here, since restores
            // and drops can run long.
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Quote a database name for use as an identifier
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in brackets and doubles any ], so a]b becomes [a]]b], and null
            // becomes [].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        #endregion PRIVATE METHODS
    }
}
