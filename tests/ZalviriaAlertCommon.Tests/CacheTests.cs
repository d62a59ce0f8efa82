/*
 * Checks that the services and console caches both take their data folder from a registry value,
 * and that the console cache stores its settings encoded. xUnit builds DataFolderFixture once for
 * the class and passes it to the constructor. Before any test runs, the fixture makes a uniquely
 * named temporary folder and writes its path, with a trailing backslash, under HKLM. Afterwards it
 * removes that value, the cache file and the folder.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Zalviria.Win.Core.Utilities;
using ConsoleCache = Zalviria.Alert.Console.Common.Caching.Cache;
using ServicesCache = Zalviria.Alert.Services.Common.Caching.Cache;

namespace Zalviria.Alert.Common.Tests
{
    /// <summary>
    /// Both caches read the data folder from HKLM\SOFTWARE\Zalviria\Alert\DatabasePath, which is
    /// pointed at a temporary folder here (with a trailing backslash, as the console writes it).
    /// </summary>
    public class DataFolderFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "alert-cache-" + Guid.NewGuid().ToString("N"));

        public DataFolderFixture()
        {
            Directory.CreateDirectory(Folder);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalviria\Alert"))
                key.SetValue("DatabasePath", Folder + @"\");
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalviria\Alert"))
                key.DeleteValue("DatabasePath", false);
            File.Delete(Folder + @"\AlertCache.dat");
            Directory.Delete(Folder, true);
        }
    }

    public class CacheTests : IClassFixture<DataFolderFixture>
    {
        private readonly string DataFolder;

        public CacheTests(DataFolderFixture fixture)
        {
            DataFolder = fixture.Folder;
        }

        [Fact]
        public void DatabasePathComesFromTheRegistryWithoutItsTrailingBackslash()
        {
            // The registry holds the folder plus a backslash, so matching Folder shows that both
            // caches strip it.
            Assert.Equal(DataFolder, ServicesCache.Instance.DatabasePath);
            Assert.Equal(DataFolder, ConsoleCache.Instance.DatabasePath);
        }

        [Fact]
        public void ConsoleSettingsSurviveSaveAndLoadAsAnEncodedFile()
        {
            ConsoleCache.Instance.StartupPage = 1;
            ConsoleCache.Instance.Save();
            // Resetting to 0 makes the assert depend on Load; without it, the value set above
            // would pass on its own.
            ConsoleCache.Instance.StartupPage = 0;

            ConsoleCache.Instance.Load();

            Assert.Equal(1, ConsoleCache.Instance.StartupPage);
            string stored = File.ReadAllText(DataFolder + @"\AlertCache.dat");
            Assert.DoesNotContain("StartupPage", stored);
            Assert.Contains("<StartupPage>1</StartupPage>", CryptoUtility.Decode(stored));
        }
    }
}
