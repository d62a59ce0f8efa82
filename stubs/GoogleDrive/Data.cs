// Stand-in: the Drive v2 data classes that ZalviriaBARCloud reads and writes, as plain property bags
// filled by the local drive (LocalDrive.cs). Written from 013's calls, not Google code.
using System;
using System.Collections.Generic;

namespace Google.Apis.Drive.v2.Data
{
    /// <summary>A file or folder on the drive.</summary>
    public class File
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string MimeType { get; set; }
        public string Description { get; set; }
        public string OriginalFilename { get; set; }
        public long? FileSize { get; set; }
        /// <summary>Where an authorized GET reads the content; folders have none.</summary>
        public string DownloadUrl { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public IList<ParentReference> Parents { get; set; }
    }

    /// <summary>One parent folder of a file.</summary>
    public class ParentReference
    {
        public string Id { get; set; }
        public bool? IsRoot { get; set; }
    }

    /// <summary>One page of a file listing.</summary>
    public class FileList
    {
        public IList<File> Items { get; set; }
        /// <summary>Null on the last page.</summary>
        public string NextPageToken { get; set; }
    }
}
