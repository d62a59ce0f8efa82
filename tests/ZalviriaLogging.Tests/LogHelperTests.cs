/*
 * Exercises LogHelper against the Trace.log it writes under the application's startup folder:
 * appending plain messages, archiving a log from an earlier day, and masking a secret in exception
 * text. All tests share that one file, so each reads only the newest entry or sets up the file
 * state it needs first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Zalviria.Logging.Tests
{
    public class LogHelperTests
    {
        // The same path LogHelper builds, so the test follows it on any platform.
        private static string LogFile
        {
            get { return Application.StartupPath + @"\Log\Trace.log"; }
        }

        /// <summary>
        /// Builds the archive name: directory, base name, a space, the day as yyyy-MM-dd, then the
        /// extension, e.g. Trace followed by the date then .log.
        /// </summary>
        private static string ArchiveOf(DateTime day)
        {
            return string.Format("{0} {1}{2}",
                Path.Combine(Path.GetDirectoryName(LogFile), Path.GetFileNameWithoutExtension(LogFile)),
                day.ToString("yyyy-MM-dd"), Path.GetExtension(LogFile));
        }

        [Fact]
        public void PlainMessageIsAppendedAsInformation()
        {
            string text = "Wcf Service Started " + Guid.NewGuid();
            LogHelper.WriteLog(text);

            string log = File.ReadAllText(LogFile);
            Assert.Contains(text, log);
            // The file keeps entries from earlier runs, so the type is checked only from the last
            // TimeStamp onward.
            Assert.Contains("Type: Information", log.Substring(log.LastIndexOf("TimeStamp:")));
        }

        [Fact]
        public void LogOfAnEarlierDayIsArchivedBeforeTheNewEntry()
        {
            DateTime yesterday = DateTime.Today.AddDays(-1);
            // The log folder may not exist yet on a fresh machine, and WriteAllText below needs
            // it.
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            // Clears an archive left by an earlier run, so the assertion below sees only this
            // run's copy.
            File.Delete(ArchiveOf(yesterday));
            File.WriteAllText(LogFile, "old entry");
            // Noon of the previous day makes the file's last write date earlier than today, which
            // is what LogHelper must detect.
            File.SetLastWriteTime(LogFile, yesterday.AddHours(12));

            LogHelper.WriteLog("new entry", LogType.Warning);

            Assert.Equal("old entry", File.ReadAllText(ArchiveOf(yesterday)));
            string log = File.ReadAllText(LogFile);
            Assert.DoesNotContain("old entry", log);
            Assert.Contains("Type: Warning", log);
            // Removed so later runs start without this archive.
            File.Delete(ArchiveOf(yesterday));
        }

        [Fact]
        public void ExcludedSecretIsMaskedInTheExceptionAndItsInner()
        {
            var exception = new InvalidOperationException("login failed for pass-7731",
                new ArgumentException("bad key pass-7731"));

            LogHelper.WriteLog(exception, "pass-7731");

            string log = File.ReadAllText(LogFile);
            // Isolates the entry this test just wrote.
            string entry = log.Substring(log.LastIndexOf("TimeStamp:"));
            Assert.DoesNotContain("pass-7731", entry);
            // The secret in both the outer and the inner exception must be replaced by X
            // characters.
            Assert.Contains("login failed for XXXXXXXXXXXXXXX", entry);
            Assert.Contains("Inner Exception:", entry);
            Assert.Contains("Type: Error", entry);
        }
    }
}
