// Stand-in: the Drive v2 service and its Files resource as ZalviriaBARCloud calls them, working on the local
// folder that stands for the drive (LocalDrive.cs; settings in LocalDriveSettings.cs). Every request first checks
// the authenticator's bearer token against the tokens the sign-in stand-in issued. Not Google code.
using System;
using System.IO;
using System.Net;
using System.Security.Authentication;
using Google.Apis.Authentication;
using Google.Apis.Authentication.OAuth2;
using Google.Apis.Drive.v2.Data;
using File = Google.Apis.Drive.v2.Data.File;
using Google.Apis.Util;

namespace Google.Apis.Drive.v2
{
    public class DriveService
    {
        /// <summary>Access scopes.</summary>
        public enum Scopes
        {
            [StringValue("https://www.googleapis.com/auth/drive")]
            Drive
        }

        public DriveService()
            : this(null)
        {
        }

        public DriveService(IAuthenticator authenticator)
        {
            Authenticator = authenticator;
            Files = new FilesResource(this);
        }

        public IAuthenticator Authenticator { get; private set; }

        public FilesResource Files { get; private set; }

        /// <summary>Refuses a request whose credentials the sign-in stand-in did not issue.</summary>
        internal void Authorize()
        {
            if (Authenticator == null)
            {
                throw new AuthenticationException("Login Required");
            }
            HttpWebRequest probe = (HttpWebRequest)WebRequest.Create(LocalDriveServer.BaseAddress);
            Authenticator.ApplyAuthenticationToRequest(probe);
            string header = probe.Headers[HttpRequestHeader.Authorization] ?? string.Empty;
            if (!header.StartsWith("Bearer ") || !LocalSignIn.IsAccessToken(header.Substring(7)))
            {
                throw new AuthenticationException("Invalid Credentials");
            }
        }
    }

    public class FilesResource
    {
        private readonly DriveService service;

        internal FilesResource(DriveService service)
        {
            this.service = service;
        }

        public ListRequest List()
        {
            return new ListRequest(service);
        }

        /// <summary>Creates an item without content, such as a folder.</summary>
        public InsertRequest Insert(File body)
        {
            return new InsertRequest(service, body);
        }

        /// <summary>Uploads a file's content in chunks.</summary>
        public InsertMediaUpload Insert(File body, Stream stream, string contentType)
        {
            return new InsertMediaUpload(service, body, stream, contentType);
        }

        /// <summary>Removes an item for good (a folder with all below it).</summary>
        public DeleteRequest Delete(string fileId)
        {
            return new DeleteRequest(service, fileId);
        }

        public class ListRequest
        {
            private readonly DriveService service;

            internal ListRequest(DriveService service)
            {
                this.service = service;
            }

            /// <summary>Search query; the form supported is: fullText contains '&lt;text&gt;'.</summary>
            public string Q { get; set; }

            public string PageToken { get; set; }

            public FileList Fetch()
            {
                service.Authorize();
                return LocalDrive.List(Q, PageToken);
            }
        }

        public class InsertRequest
        {
            private readonly DriveService service;
            private readonly File body;

            internal InsertRequest(DriveService service, File body)
            {
                this.service = service;
                this.body = body;
            }

            public File Fetch()
            {
                service.Authorize();
                return LocalDrive.Insert(body, null, 0);
            }
        }

        public class InsertMediaUpload
        {
            private readonly DriveService service;
            private readonly File body;
            private readonly Stream stream;
            private readonly string contentType;

            internal InsertMediaUpload(DriveService service, File body, Stream stream, string contentType)
            {
                this.service = service;
                this.body = body;
                this.stream = stream;
                this.contentType = contentType;
                ChunkSize = 10 * 1024 * 1024;
            }

            /// <summary>Bytes sent per chunk.</summary>
            public int ChunkSize { get; set; }

            /// <summary>The stored file, once Upload has finished.</summary>
            public File ResponseBody { get; private set; }

            public void Upload()
            {
                service.Authorize();
                if (string.IsNullOrEmpty(body.MimeType))
                {
                    body.MimeType = contentType;
                }
                ResponseBody = LocalDrive.Insert(body, stream, ChunkSize);
            }
        }

        public class DeleteRequest
        {
            private readonly DriveService service;
            private readonly string fileId;

            internal DeleteRequest(DriveService service, string fileId)
            {
                this.service = service;
                this.fileId = fileId;
            }

            /// <summary>Returns the (empty) reply body.</summary>
            public string Fetch()
            {
                service.Authorize();
                LocalDrive.Delete(fileId);
                return string.Empty;
            }
        }
    }
}
