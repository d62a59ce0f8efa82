/*
 * Checks DirectoryHelper's clean-up and copy routines in a scratch folder under the temp path.
 * xUnit builds a new instance for each test, so each test gets its own folder, created in the
 * constructor and deleted with everything in it by Dispose. The clean-up tests pass a list of
 * expired EHistoryFiles and check that only the matching run folder or file goes. The copy test
 * checks that a nested file overwrites the one already in the target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Utilities;

namespace Zalviria.BAR.Common.Tests
{
    public class DirectoryHelperTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps test classes that run in parallel from sharing a folder.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "bardir-" + Guid.NewGuid().ToString("N"));

        public DirectoryHelperTests()
        {
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
        }

        [Fact]
        public void AutoDeleteRemovesOnlyTheDateFoldersOfExpiredRuns()
        {
            // Two run folders exist, but only the first one's stamp appears in the expired list.
            Directory.CreateDirectory(Path.Combine(work, "2024-01-02-10-20-30"));
            Directory.CreateDirectory(Path.Combine(work, "2024-01-03-10-20-30"));
            // For "Set1-<stamp>-1.Bar" the key is exactly <stamp>, the first folder's name; the
            // blank name must be passed over without throwing or touching any folder.
            var expired = new List<EHistoryFiles>
            {
                // The folder key is the text between the first and the last '-'.
                new EHistoryFiles { BARFileName = "Set1-2024-01-02-10-20-30-1.Bar" },
                new EHistoryFiles { BARFileName = "  " }
            };

            DirectoryHelper.ClearDirectories(work, expired);

            Assert.False(Directory.Exists(Path.Combine(work, "2024-01-02-10-20-30")));
            Assert.True(Directory.Exists(Path.Combine(work, "2024-01-03-10-20-30")));
        }

        [Fact]
        public void AutoDeleteRemovesOnlyTheFilesOfExpiredRuns()
        {
            // The files follow the same naming as above, and the two runs differ only in their
            // stamps.
            File.WriteAllText(Path.Combine(work, "Set1-2024-01-02-10-20-30-1.Bar"), "old");
            File.WriteAllText(Path.Combine(work, "Set1-2024-01-03-10-20-30-1.Bar"), "new");

            DirectoryHelper.ClearDirectoryFiles(work, new List<EHistoryFiles>
            {
                new EHistoryFiles { BARFileName = "Set1-2024-01-02-10-20-30-1.Bar" }
            });

            Assert.False(File.Exists(Path.Combine(work, "Set1-2024-01-02-10-20-30-1.Bar")));
            Assert.True(File.Exists(Path.Combine(work, "Set1-2024-01-03-10-20-30-1.Bar")));
        }

        [Fact]
        public void CopyDirectoryCopiesTheTreeAndOverwrites()
        {
            string source = Path.Combine(work, "src");
            Directory.CreateDirectory(Path.Combine(source, "inner"));
            File.WriteAllText(Path.Combine(source, "inner", "x.txt"), "fresh");
            string target = Path.Combine(work, "dst");
            // The target already holds the same file with other content, so the copy must
            // overwrite it rather than skip or fail.
            Directory.CreateDirectory(Path.Combine(target, "inner"));
            File.WriteAllText(Path.Combine(target, "inner", "x.txt"), "stale");

            DirectoryHelper.CopyDirectory(source, target);

            Assert.Equal("fresh", File.ReadAllText(Path.Combine(target, "inner", "x.txt")));
        }
    }
}
