/*
 * Round-trips folders through ZipHelper in a scratch folder under the temp path, one per test
 * instance. AddToArchive packs a staging folder into an archive beside it and removes the folder.
 * ExtractFile unpacks into the archive's own folder and deletes the archive or its split parts.
 * The tests also check that a locked source file gives a failed result with EBackupFileInfo.Error
 * set, and that an archive with an entry climbing out of its folder writes nothing. That last
 * archive is built directly with Ionic.Zip's ZipFile so it can carry such an entry name.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;

namespace Zalviria.BAR.Common.Tests
{
    public class ZipHelperTests : IDisposable
    {
        private readonly string work = Path.Combine(Path.GetTempPath(), "barzip-" + Guid.NewGuid().ToString("N"));

        public ZipHelperTests()
        {
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
        }

        [Fact]
        public void BackupArchiveRestoresTheFolderContents()
        {
            string source = Path.Combine(work, "Set1");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "beta");

            string archive;
            // false and 0 ask for an archive in one piece, and the path of the written archive
            // comes back through the out parameter.
            Assert.True(ZipHelper.AddToArchive(source, string.Empty, false, 0, FileExtension.Bar, out archive, new EBackupFileInfo()));

            // The archive sits beside the staging folder, named after it, and the folder is gone.
            Assert.Equal(Path.Combine(work, "Set1.Bar"), archive);
            Assert.True(File.Exists(archive));
            Assert.False(Directory.Exists(source));

            string restored;
            // Extraction returns the folder it wrote into: the archive's own folder, one level
            // above the staging folder.
            Assert.True(ZipHelper.ExtractFile(archive, out restored, new ERestoreFileInfo()));

            Assert.Equal(work, restored);
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(work, "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(work, "sub", "b.txt")));
            // The archive itself is deleted once its contents are out.
            Assert.False(File.Exists(archive));
        }

        [Fact]
        public void SplitArchiveIsRejoinedAndItsPartsRemoved()
        {
            string source = Path.Combine(work, "Set2");
            Directory.CreateDirectory(source);
            // A fixed seed gives the same 3 MB of random bytes on every run. Random data barely
            // compresses, so the archive stays near 3 MB.
            byte[] data = new byte[3 * 1024 * 1024];
            new Random(7).NextBytes(data);
            File.WriteAllBytes(Path.Combine(source, "data.bin"), data);

            string archive;
            // true with 1 requests a split archive, here with the Gzip extension in its name.
            Assert.True(ZipHelper.AddToArchive(source, string.Empty, true, 1, FileExtension.Gzip, out archive, new EBackupFileInfo()));
            Assert.Equal(Path.Combine(work, "Set2.Gzip"), archive);

            // 1 MB parts: the incompressible 3 MB file needs several segments besides the main file.
            string[] parts = Directory.GetFiles(work, "Set2*");
            Assert.True(parts.Length >= 3);

            string restored;
            // The split overload takes every part as well as the main archive.
            Assert.True(ZipHelper.ExtractFile(parts, archive, out restored, new ERestoreFileInfo()));

            Assert.Equal(data, File.ReadAllBytes(Path.Combine(work, "data.bin")));
            // No part and no main file is left once the data is rejoined.
            Assert.Empty(Directory.GetFiles(work, "Set2*"));
        }

        [Fact]
        public void ArchiveOfAFolderWithAFileInUseIsReportedAsFailed()
        {
            string source = Path.Combine(work, "Set3");
            Directory.CreateDirectory(source);
            string file = Path.Combine(source, "ledger.mdb");
            File.WriteAllText(file, "ledger");
            EBackupFileInfo info = new EBackupFileInfo();

            string archive;
            // FileShare.None keeps the file locked for the length of the using block, so the
            // archiver can't read it.
            using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.False(ZipHelper.AddToArchive(source, string.Empty, false, 0, FileExtension.Bar, out archive, info));
            }

            // The failure must come with an error text in the info object passed in.
            Assert.False(string.IsNullOrEmpty(info.Error));
        }

        [Fact]
        public void ArchiveWithAnEntryOutsideTheFolderWritesNothing()
        {
            string restoreDir = Path.Combine(work, "restore");
            Directory.CreateDirectory(restoreDir);
            string archive = Path.Combine(restoreDir, "evil.Bar");
            // The archive is built directly so that its second entry can name a path one level
            // above the restore folder.
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("good.txt", "good");
                zip.AddEntry("../escaped.txt", "bad");
                zip.Save(archive);
            }

            string restored;
            // The result is not checked, because only what reaches the disk matters here.
            ZipHelper.ExtractFile(archive, out restored, new ERestoreFileInfo());

            // Neither file may appear: the escaping entry is not written and neither is the valid
            // one beside it, so the whole archive is refused.
            Assert.False(File.Exists(Path.Combine(work, "escaped.txt")));
            Assert.False(File.Exists(Path.Combine(restoreDir, "good.txt")));
        }
    }
}
