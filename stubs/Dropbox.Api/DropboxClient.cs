// Stand-in for the Dropbox.Api client: files land in a local folder (DROPBOX_STANDIN_DIR), upload
// sessions are kept in memory until finished. Tokens are not checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api.Files;

namespace Dropbox.Api
{
    public sealed class DropboxClient : IDisposable
    {
        public DropboxClient(string oauth2RefreshToken, string appKey, string appSecret) { }
        public FilesUserRoutes Files { get; } = new FilesUserRoutes();
        public void Dispose() { }
    }

    public class ApiException<T> : Exception
    {
        public ApiException(T error) : base(error.ToString()) { ErrorResponse = error; }
        public T ErrorResponse { get; }
    }
}

namespace Dropbox.Api.Files
{
    public class WriteMode
    {
        public sealed class Add : WriteMode { public static readonly Add Instance = new Add(); }
    }

    public sealed class UploadSessionCursor
    {
        public UploadSessionCursor(string sessionId, ulong offset) { SessionId = sessionId; Offset = offset; }
        public string SessionId { get; }
        public ulong Offset { get; }
    }

    public sealed class CommitInfo
    {
        public CommitInfo(string path, WriteMode mode = null, bool autorename = false, DateTime? clientModified = null, bool mute = false, object propertyGroups = null, bool strictConflict = false)
        { Path = path; Autorename = autorename; }
        public string Path { get; }
        public bool Autorename { get; }
    }

    public sealed class UploadSessionStartResult
    {
        public UploadSessionStartResult(string sessionId) { SessionId = sessionId; }
        public string SessionId { get; }
    }

    public sealed class UploadSessionOffsetError
    {
        public UploadSessionOffsetError(ulong correctOffset) { CorrectOffset = correctOffset; }
        public ulong CorrectOffset { get; }
    }

    public sealed class UploadSessionLookupError
    {
        public sealed class IncorrectOffset
        {
            public IncorrectOffset(UploadSessionOffsetError value) { Value = value; }
            public UploadSessionOffsetError Value { get; }
        }
        public UploadSessionLookupError(IncorrectOffset incorrectOffset) { AsIncorrectOffset = incorrectOffset; }
        public IncorrectOffset AsIncorrectOffset { get; }
        public override string ToString() { return "incorrect_offset: " + AsIncorrectOffset.Value.CorrectOffset; }
    }

    public sealed class FilesUserRoutes
    {
        private static readonly Dictionary<string, MemoryStream> sessions = new Dictionary<string, MemoryStream>();

        // "/a/b.zip" -> <folder>/a/b.zip
        private static string LocalPath(string remotePath)
        {
            string root = Environment.GetEnvironmentVariable("DROPBOX_STANDIN_DIR");
            if (string.IsNullOrEmpty(root))
                root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "dropbox-standin");
            return System.IO.Path.Combine(root, remotePath.TrimStart('/').Replace('/', System.IO.Path.DirectorySeparatorChar));
        }

        // Add mode: an existing name is never overwritten; with autorename it becomes "b (1).zip", ...
        private static async Task Save(string remotePath, bool autorename, Stream body)
        {
            string path = LocalPath(remotePath);
            string dir = System.IO.Path.GetDirectoryName(path), name = System.IO.Path.GetFileNameWithoutExtension(path), ext = System.IO.Path.GetExtension(path);
            Directory.CreateDirectory(dir);
            for (int n = 1; ; n++)
            {
                FileStream fs;
                // With autorename false, an existing file makes this IOException escape to the
                // caller; Dropbox reports a path conflict as an ApiException instead.
                try { fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write); }
                catch (IOException) when (autorename && File.Exists(path)) { path = System.IO.Path.Combine(dir, name + " (" + n + ")" + ext); continue; }
                using (fs) await body.CopyToAsync(fs);
                return;
            }
        }

        /// <summary>
        /// An unknown session id throws InvalidOperationException here, whereas Dropbox reports it
        /// as an UploadSessionLookupError (not found) inside an ApiException.
        /// </summary>
        private static MemoryStream Lookup(UploadSessionCursor cursor)
        {
            MemoryStream data;
            lock (sessions)
                if (!sessions.TryGetValue(cursor.SessionId, out data))
                    throw new InvalidOperationException("upload session not found: " + cursor.SessionId);
            if ((ulong)data.Length != cursor.Offset)
                throw new ApiException<UploadSessionLookupError>(new UploadSessionLookupError(new UploadSessionLookupError.IncorrectOffset(new UploadSessionOffsetError((ulong)data.Length))));
            return data;
        }

        /// <summary>
        /// The mode argument is ignored, so every upload behaves as Add. The task carries no file
        /// metadata, unlike Dropbox's UploadAsync, which returns the metadata of the saved file.
        /// </summary>
        public Task UploadAsync(string path, WriteMode mode, bool autorename, DateTime? clientModified, bool mute, object propertyGroups, bool strictConflict, string contentHash, Stream body)
        {
            return Save(path, autorename, body);
        }

        public async Task<UploadSessionStartResult> UploadSessionStartAsync(bool close, object sessionType, string contentHash, Stream body)
        {
            MemoryStream data = new MemoryStream();
            await body.CopyToAsync(data);
            string id = Guid.NewGuid().ToString("N");
            lock (sessions)
                sessions.Add(id, data);
            return new UploadSessionStartResult(id);
        }

        /// <summary>
        /// The close flag and contentHash are ignored here, so appending after a close is accepted
        /// and no hash is checked, unlike Dropbox.
        /// </summary>
        public Task UploadSessionAppendV2Async(UploadSessionCursor cursor, bool close, string contentHash, Stream body)
        {
            return body.CopyToAsync(Lookup(cursor));
        }

        public async Task UploadSessionFinishAsync(UploadSessionCursor cursor, CommitInfo commit, string contentHash, Stream body)
        {
            MemoryStream data = Lookup(cursor);
            await body.CopyToAsync(data);
            data.Position = 0;
            await Save(commit.Path, commit.Autorename, data);
            lock (sessions)
                sessions.Remove(cursor.SessionId);
        }
    }
}
