// Stand-in: the store behind the local Google Drive replacement. Each item is "<id>.meta" (its metadata, one
// "Name=escaped value" line each) in the folder GOOGLEDRIVE_STUB_ROOT, plus "<id>.data" (its bytes) for files.
// Ids grow with time, so listings come in upload order. Not Google code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Google.Apis.Drive.v2.Data;
using File = Google.Apis.Drive.v2.Data.File;

namespace Google.Apis.Drive.v2
{
    internal static class LocalDrive
    {
        public const string RootId = "root";
        public const string FolderMimeType = "application/vnd.google-apps.folder";
        public const int PageSize = 100;

        private static readonly object sync = new object();
        private static long lastId;

        // The one query form the callers send: fullText contains '<text>' (with \' and \\ escapes).
        private static readonly Regex fullTextQuery = new Regex(@"^\s*fullText\s+contains\s+'((?:[^'\\]|\\.)*)'\s*$");

        private static string PathOf(string id, string extension)
        {
            if (string.IsNullOrEmpty(id) || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || id.Contains(".."))
            {
                throw new FileNotFoundException("File not found: " + id);
            }
            return Path.Combine(LocalDriveSettings.RootFolder, id + extension);
        }

        private static string NewId()
        {
            lock (sync)
            {
                // In this stub an id is the current UTC ticks, raised to one past the last id when
                // the clock has not moved on. Sixteen hex digits make ordinal order match creation
                // order. Google Drive gives opaque ids with no such order.
                lastId = Math.Max(DateTime.UtcNow.Ticks, lastId + 1);
                return lastId.ToString("x16");
            }
        }

        /// <summary>Stores a new item; the content, if any, is copied chunkSize bytes at a time.</summary>
        public static File Insert(File body, Stream content, int chunkSize)
        {
            string id = NewId();
            File file = new File
            {
                Id = id,
                Title = string.IsNullOrEmpty(body.Title) ? "Untitled" : body.Title,
                MimeType = body.MimeType,
                Description = body.Description,
                ModifiedDate = DateTime.UtcNow
            };
            lock (sync)
            {
                file.Parents = new List<ParentReference>();
                foreach (ParentReference parent in body.Parents ?? new List<ParentReference>())
                {
                    if (parent.Id != RootId && !System.IO.File.Exists(PathOf(parent.Id, ".meta")))
                    {
                        throw new FileNotFoundException("File not found: " + parent.Id);
                    }
                    file.Parents.Add(new ParentReference { Id = parent.Id, IsRoot = parent.Id == RootId });
                }
                if (file.Parents.Count == 0)
                {
                    file.Parents.Add(new ParentReference { Id = RootId, IsRoot = true });
                }
            }

            if (content != null)
            {
                if (chunkSize <= 0)
                {
                    throw new ArgumentOutOfRangeException("chunkSize", "The chunk size must be positive.");
                }
                file.OriginalFilename = string.IsNullOrEmpty(body.OriginalFilename) ? file.Title : body.OriginalFilename;
                string part = PathOf(id, ".part");
                byte[] chunk = new byte[chunkSize];
                using (FileStream target = new FileStream(part, FileMode.CreateNew, FileAccess.Write))
                {
                    int length;
                    while ((length = ReadChunk(content, chunk)) > 0)
                    {
                        target.Write(chunk, 0, length);
                    }
                }
                System.IO.File.Move(part, PathOf(id, ".data"));
            }

            // The metadata file is written last: an item exists once it has one.
            lock (sync)
            {
                System.IO.File.WriteAllLines(PathOf(id, ".meta"), new[]
                {
                    "Title=" + Escape(file.Title),
                    "MimeType=" + Escape(file.MimeType),
                    "Description=" + Escape(file.Description),
                    "OriginalFilename=" + Escape(file.OriginalFilename),
                    "Modified=" + file.ModifiedDate.Value.Ticks,
                    "Parents=" + string.Join(" ", file.Parents.Select(p => p.Id))
                });
            }
            return Load(id);
        }

        /// <summary>Fills the buffer from the stream unless it ends first; returns the bytes read.</summary>
        private static int ReadChunk(Stream content, byte[] chunk)
        {
            int total = 0, read;
            while (total < chunk.Length && (read = content.Read(chunk, total, chunk.Length - total)) > 0)
            {
                total += read;
            }
            return total;
        }

        private static string Escape(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        private static string Unescape(string value)
        {
            return string.IsNullOrEmpty(value) ? null : Uri.UnescapeDataString(value);
        }

        private static File Load(string id)
        {
            Dictionary<string, string> values = System.IO.File.ReadAllLines(PathOf(id, ".meta"))
                .Where(line => line.Contains('='))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
            File file = new File
            {
                Id = id,
                Title = Unescape(values["Title"]),
                MimeType = Unescape(values["MimeType"]),
                Description = Unescape(values["Description"]),
                OriginalFilename = Unescape(values["OriginalFilename"]),
                ModifiedDate = new DateTime(long.Parse(values["Modified"]), DateTimeKind.Utc),
                Parents = values["Parents"].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => new ParentReference { Id = p, IsRoot = p == RootId }).ToList()
            };
            string data = PathOf(id, ".data");
            if (System.IO.File.Exists(data))
            {
                file.FileSize = new FileInfo(data).Length;
                file.DownloadUrl = LocalDriveServer.BaseAddress + "download/" + id;
            }
            return file;
        }

        private static List<File> All()
        {
            lock (sync)
            {
                return Directory.GetFiles(LocalDriveSettings.RootFolder, "*.meta")
                    .Select(Path.GetFileNameWithoutExtension)
                    .OrderBy(id => id, StringComparer.Ordinal)
                    .Select(Load)
                    .ToList();
            }
        }

        /// <summary>One page of the items that match the query; the page token is the index of the page's first item.</summary>
        public static FileList List(string q, string pageToken)
        {
            IEnumerable<File> items = All();
            if (!string.IsNullOrWhiteSpace(q))
            {
                Match match = fullTextQuery.Match(q);
                // This stub refuses every query that is not a single fullText contains clause with
                // an ArgumentException, while Google Drive also accepts other search fields and
                // operators and combined clauses.
                if (!match.Success)
                {
                    throw new ArgumentException("Invalid query: " + q);
                }
                string text = Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1");
                // Full text here is the title and the description.
                items = items.Where(f => Contains(f.Title, text) || Contains(f.Description, text));
            }
            List<File> matches = items.ToList();
            // The page token here is a plain item index. With 250 matches, pages start at 0, 100
            // and 200, and the last page has a null token. Drive's page tokens are opaque strings.
            int start = string.IsNullOrEmpty(pageToken) ? 0 : int.Parse(pageToken);
            return new FileList
            {
                Items = matches.Skip(start).Take(PageSize).ToList(),
                NextPageToken = start + PageSize < matches.Count ? (start + PageSize).ToString() : null
            };
        }

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>The bytes of a file.</summary>
        public static byte[] Read(string id)
        {
            lock (sync)
            {
                string data = PathOf(id, ".data");
                if (!System.IO.File.Exists(PathOf(id, ".meta")) || !System.IO.File.Exists(data))
                {
                    throw new FileNotFoundException("File not found: " + id);
                }
                return System.IO.File.ReadAllBytes(data);
            }
        }

        /// <summary>Removes an item for good; a folder takes everything below it along.</summary>
        public static void Delete(string id)
        {
            lock (sync)
            {
                if (!System.IO.File.Exists(PathOf(id, ".meta")))
                {
                    throw new FileNotFoundException("File not found: " + id);
                }
                List<File> all = All();
                List<string> doomed = new List<string> { id };
                for (int i = 0; i < doomed.Count; i++)
                {
                    doomed.AddRange(all.Where(f => f.Parents.Any(p => p.Id == doomed[i]) && !doomed.Contains(f.Id)).Select(f => f.Id));
                }
                foreach (string item in doomed)
                {
                    System.IO.File.Delete(PathOf(item, ".meta"));
                    System.IO.File.Delete(PathOf(item, ".data"));
                }
            }
        }
    }
}
