/*
 * Appends timestamped entries to a Trace.log file in a Log folder beside the executable, and falls
 * back to the Windows Application event log when the file write throws. Every public WriteLog
 * overload ends in WriteMessage, which wraps the text in LogTemplate and rotates the file before
 * appending. Exceptions are flattened to type, message and stack trace, with one level of inner
 * exception, and an optional substring can be masked. Rotation renames an earlier day's file to a
 * dated name, moving an existing dated file aside to a "(1)" name first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Zalviria.Logging
{
    public static class LogHelper
    {
        #region File Properties

        /// <summary>
        /// Taken from the executable's file name without extension; it is also used as the event
        /// log source name.
        /// </summary>
        private static string ApplicationName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
        }

        private static string EventViewerGroup
        {
            get
            {
                return "Application";
            }
        }

        private static string EventViewerSource
        {
            get
            {
                return ApplicationName;
            }
        }

        private static string LogTemplate
        {
            get
            {
                return "TimeStamp: {0}, {1} \r\nType: {2} \r\n{3} \r\n\r\n====================================================\r\n";
            }
        }

        private static string LogFile
        {
            get
            {
                // Always resolves to Log\Trace.log under the startup folder, so rotation and the
                // directory check both work on this one path.
                return Application.StartupPath + @"\Log\Trace.log";
            }
        }

        #endregion

        public static void WriteLog(string message)
        {
            WriteLog(message, LogType.Information);
        }

        public static void WriteLog(string message, LogType type)
        {
            WriteMessage(message, type);
        }

        public static void WriteLog(System.Exception exception)
        {
            WriteLog(exception, string.Empty);
        }

        /// <summary>
        /// Null exceptions are ignored silently; every entry written here is logged as Error.
        /// </summary>
        public static void WriteLog(System.Exception exception, string exclude)
        {
            if (exception == null)
                return;

            string message = PrepareMessage(exception);

            if (exception.InnerException != null)
            {
                string innerMessage = PrepareMessage(exception.InnerException);
                // Joins outer and inner text with three line breaks. The inner text already starts
                // with a newline from PrepareMessage, so the heading is followed by a blank line.
                // Only the first inner exception is included, and deeper ones are dropped.
                message = string.Format("{0}{1}{1}{1}Inner Exception:{2}{3}", message, Environment.NewLine, Environment.NewLine, innerMessage);
            }

            if (!string.IsNullOrWhiteSpace(exclude))
            {
                // Replace is case-sensitive and masks every occurrence, including any in the stack
                // traces; a blank or whitespace-only exclude leaves the text unchanged.
                message = message.Replace(exclude, "XXXXXXXXXXXXXXX");
            }

            WriteMessage(message, LogType.Error);
        }

        private static string PrepareMessage(System.Exception exception)
        {
            string message;
            // A missing message or stack trace is left out, so an exception that was never thrown
            // yields only the newline, type name and message.
            message = Environment.NewLine + exception.GetType().ToString() + ": " + (string.IsNullOrEmpty(exception.Message) ? string.Empty : exception.Message) +
                (string.IsNullOrEmpty(exception.StackTrace) ? string.Empty : Environment.NewLine + exception.StackTrace);

            return message;
        }

        private static void WriteMessage(string message, LogType type)
        {
            // Blank messages return before the log file is touched, so they never trigger
            // rotation.
            if (string.IsNullOrWhiteSpace(message))
                return;

            switch (type)
            {
                case LogType.Error:
                    // Fills the template with the long time, the long date, the enum name (e.g.
                    // "Type: Error") and the body.
                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), type, message);
                    break;
                case LogType.Warning:
                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), type, message);
                    break;
                default:
                    message = string.Format(LogTemplate, DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), type, message);
                    break;
            }

            // Rotation has to run before the append, so that a file from an earlier day is renamed
            // and today's entry starts a fresh Trace.log.
            ValidateLogFile(LogFile);
            WriteFileLog(message, type);
        }

        private static void WriteFileLog(string message, LogType type)
        {
            try
            {
                // AppendText creates the file if it is missing; any failure, such as a locked file
                // or denied access, is caught and the entry goes to the event log instead.
                using (StreamWriter w = File.AppendText(LogFile))
                {
                    w.WriteLine(message);
                    w.Flush();
                    w.Close();
                }
            }
            catch
            {
                WriteEventLog(message, type);
            }
        }

        private static void WriteEventLog(string message, LogType type)
        {
            string eventLogName = EventViewerGroup;
            string eventLogSource = EventViewerSource;

            // Nothing catches exceptions here, so a failure to create the source or write the
            // entry escapes to the caller of WriteLog.
            if (!EventLog.SourceExists(eventLogSource))
                EventLog.CreateEventSource(eventLogSource, eventLogName);

            switch (type)
            {
                case LogType.Error:
                    EventLog.WriteEntry(eventLogSource, message, EventLogEntryType.Error);
                    break;
                case LogType.Warning:
                    EventLog.WriteEntry(eventLogSource, message, EventLogEntryType.Warning);
                    break;
                default:
                    EventLog.WriteEntry(eventLogSource, message, EventLogEntryType.Information);
                    break;
            }
        }

        private static void ValidateLogFile(string logFile)
        {
            if (File.Exists(logFile))
            {
                // Only the date part is compared. For example, a file last written yesterday is
                // renamed to "Trace <yesterday as yyyy-MM-dd>.log".
                DateTime lastWriteTime = File.GetLastWriteTime(logFile).Date;
                if (lastWriteTime.Equals(DateTime.Today))
                    return;

                //in case the system date is not proper and entries are made with wrong date and time.
                string newFile = string.Format("{0} {1}{2}",
                    Path.Combine(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile)),
                    lastWriteTime.ToString("yyyy-MM-dd"),
                    Path.GetExtension(logFile));

                // The dated name can already exist if the clock was once set wrong; that older
                // file is moved to the "(1)" name before the live log takes the dated name.
                if (File.Exists(newFile))
                {
                    string conflictedFile = string.Format("{0} {1} (1){2}",
                        Path.Combine(Path.GetDirectoryName(logFile), Path.GetFileNameWithoutExtension(logFile)),
                        lastWriteTime.ToString("yyyy-MM-dd"),
                        Path.GetExtension(logFile));

                    if (File.Exists(conflictedFile))
                        File.SetLastWriteTime(logFile, DateTime.Now);

                    File.Move(newFile, conflictedFile);
                    string text = string.Format(@"A file with the name ""{0}"" was already there in the system.
                        {1}To keep things in order, it was renamed to {2}.
                        {1}It could be due to wrong Date and Time settings in the past.", Path.GetFileName(newFile), Environment.NewLine, conflictedFile);

                    text = string.Format(LogTemplate,
                                    DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString(), LogType.Warning, text);
                    // The notice is appended to the live Trace.log before it is renamed, so it
                    // ends up inside the newly dated file.
                    WriteFileLog(text, LogType.Warning);
                }

                File.Move(logFile, newFile);
            }
            else
            {
                // The folder only needs checking when the file is absent, because an existing file
                // implies the folder exists.
                ValidateLogDir(LogFile);
            }
        }

        private static void ValidateLogDir(string logFile)
        {
            string logDir = Path.GetDirectoryName(logFile);
            if (!Directory.Exists(logDir))
                Directory.CreateDirectory(logDir);
        }
    }

    /// <summary>
    /// WriteEventLog maps these to event entry types. Any value other than Error or Warning is
    /// written as Information.
    /// </summary>
    public enum LogType
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }
}
