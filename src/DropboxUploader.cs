/*
 * Uploads one local file to a Dropbox path built from the current time, and reports progress
 * through three callback lists that subscribers register with the Add and Remove methods.
 * UploadAsync opens the file and a Dropbox client and sends files of at most 512,000 bytes in one
 * request. Larger files get an ongoingTasks record stored through XPO, and the open stream goes to
 * UploadInChunksAsync. That method reloads the record by its key, starts a Dropbox upload session
 * with the first chunk, appends the middle chunks and finishes with the last, saving the session
 * id and done count to the record as it goes. SetRemotePath can replace the target path before
 * uploading, since both upload paths read the field.
 */
using Dropbox.Api;
using Dropbox.Api.Files;
using DevExpress.Xpo;
using System;
using System.IO;
using System.Threading.Tasks;
using nfbka_db;
using synoTro;

internal sealed class DropboxUploader
{
    /// <summary>
    /// The remote path comes from a format string applied to the current local time. The local file
    /// is only checked for existence when UploadAsync runs.
    /// </summary>
    internal DropboxUploader(string localFile, string description)
    {
        this.localFile = localFile;
        this.remoteFile = string.Format(StringLookup.gx(-129542068), DateTime.Now);
        this.description = description;
    }

    /// <summary>
    /// Adds a callback without a lock. It combines the callback with the list it last read and
    /// swaps the result in only if the field still holds that list, retrying when another thread
    /// changed it in between so neither change is lost. Combining with a null field yields the
    /// callback itself.
    /// </summary>
    internal void AddCompleted(CompletedHandler callback)
    {
        CompletedHandler handler = this.completedHandler;
        for (; ;)
        {
            CompletedHandler previous = handler;
            CompletedHandler combined = (CompletedHandler)Delegate.Combine(previous, callback);
            handler = System.Threading.Interlocked.CompareExchange<CompletedHandler>(ref this.completedHandler, combined, previous);
            if (handler == previous)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same compare-and-retry swap as AddCompleted. Removing a callback that is not
    /// subscribed leaves the list unchanged, and removing the last one sets the field to null,
    /// which the upload code treats as no subscribers.
    /// </summary>
    internal void RemoveCompleted(CompletedHandler callback)
    {
        CompletedHandler handler = this.completedHandler;
        for (; ;)
        {
            CompletedHandler previous = handler;
            CompletedHandler combined = (CompletedHandler)Delegate.Remove(previous, callback);
            handler = System.Threading.Interlocked.CompareExchange<CompletedHandler>(ref this.completedHandler, combined, previous);
            if (handler == previous)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same lock-free combine loop as AddCompleted, for the per-chunk progress list.
    /// </summary>
    internal void AddChunkUploaded(ChunkUploadedHandler callback) {
        ChunkUploadedHandler handler = this.chunkUploadedHandler;
        for (; ; ) {
            ChunkUploadedHandler previous = handler;
            ChunkUploadedHandler combined = (ChunkUploadedHandler) Delegate.Combine(previous, callback);
            handler = System.Threading.Interlocked.CompareExchange<ChunkUploadedHandler>(ref this.chunkUploadedHandler, combined, previous);
            if (handler == previous) {
                break;
            }
        }
    }

    /// <summary>
    /// Same lock-free remove loop as RemoveCompleted, for the per-chunk progress list.
    /// </summary>
    internal void RemoveChunkUploaded(ChunkUploadedHandler callback) {
        ChunkUploadedHandler handler = this.chunkUploadedHandler;
        for (; ; ) {
            ChunkUploadedHandler previous = handler;
            ChunkUploadedHandler combined = (ChunkUploadedHandler) Delegate.Remove(previous, callback);
            handler = System.Threading.Interlocked.CompareExchange<ChunkUploadedHandler>(ref this.chunkUploadedHandler, combined, previous);
            if (handler == previous) {
                break;
            }
        }
    }

    /// <summary>
    /// Same lock-free combine loop, for the list that is told the total chunk count before chunked
    /// sending begins.
    /// </summary>
    internal void AddChunkCount(ChunkCountHandler callback)
    {
        ChunkCountHandler handler = this.chunkCountHandler;
        for (; ;)
        {
            ChunkCountHandler previous = handler;
            ChunkCountHandler combined = (ChunkCountHandler)Delegate.Combine(previous, callback);
            handler = System.Threading.Interlocked.CompareExchange<ChunkCountHandler>(ref this.chunkCountHandler, combined, previous);
            if (handler == previous)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same lock-free remove loop, for the chunk-count list.
    /// </summary>
    internal void RemoveChunkCount(ChunkCountHandler callback)
    {
        ChunkCountHandler handler = this.chunkCountHandler;
        for (; ;)
        {
            ChunkCountHandler previous = handler;
            ChunkCountHandler combined = (ChunkCountHandler)Delegate.Remove(previous, callback);
            handler = System.Threading.Interlocked.CompareExchange<ChunkCountHandler>(ref this.chunkCountHandler, combined, previous);
            if (handler == previous)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns true when the upload finished and false when a Dropbox call failed; a missing local
    /// file throws before any session, stream or client is opened. The stream, client and XPO
    /// session are disposed only after the awaited chunked upload returns, because that call runs
    /// inside the using blocks.
    /// </summary>
    internal async Task<bool> UploadAsync()
    {
        bool result;
        if (!File.Exists(this.localFile))
        {
            throw new Exception(StringLookup.gx(-129540436));
        }
        using (Session session = new Session())
        {
            using (FileStream fileStream = File.Open(this.localFile, FileMode.Open, FileAccess.Read))
            {
                // Credentials are read from Program each time, and a new client is created for
                // every upload.
                using (DropboxClient dropboxClient = new DropboxClient(Program.GetRefreshToken(), Program.GetDropboxAppKey(), Program.GetDropboxAppSecret()))
                {
                    DateTime start = DateTime.Now;
                    // Files up to 512,000 bytes go in a single request. For example, a
                    // 300,000-byte file takes this branch and never creates a database record.
                    if (fileStream.Length <= 512000L)
                    {
                        if (this.chunkUploadedHandler != null)
                        {
                            this.chunkUploadedHandler(20);
                        }
                        try
                        {
                            // Add mode with autorename set means an existing file at the path is
                            // not overwritten; Dropbox stores the upload under a renamed path
                            // instead.
                            await dropboxClient.Files.UploadAsync(this.remoteFile, WriteMode.Add.Instance, true, null, false, null, false, null, fileStream);
                            if (this.completedHandler != null)
                            {
                                this.completedHandler();
                            }
                            return true;
                        }
                        catch (Exception ex)
                        {
                            // A failure is reported silently and logged as a task event with the
                            // start time. The completed callbacks are not run, so subscribers only
                            // hear of success.
                            new clsErrorHandler(StringLookup.gx(-129540471), ex).handleErrorSilently();
                            Program.GetMainForm().LogTaskEvent(StringLookup.gx(-129540367), this.remoteFile, start, this.description, StringLookup.gx(-129540374), StringLookup.gx(-129540394), ImageResources.GetSvgImage5());
                            return false;
                        }
                    }
                    // Aims for about 50 chunks: a 10,000,000-byte file gives ceil(10,000,000 / 50)
                    // = 200,000 bytes per chunk, and so 50 chunks.
                    int chunkSize = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fileStream.Length) / 50.0));
                    // Files longer than 7,871,999,950 bytes would give chunks of 157,440,000 bytes
                    // or more. Those fall back to 512,000-byte chunks, which means far more
                    // chunks, such as 15,625 for an 8,000,000,000-byte file.
                    if (chunkSize >= 157440000)
                    {
                        chunkSize = 512000;
                    }
                    // The record starts with no chunks done and no Dropbox session id;
                    // UploadInChunksAsync fills both in. It is saved before the chunked upload
                    // begins, so that method can load it through its own session.
                    ongoingTasks task = new ongoingTasks(session);
                    task.gid = Guid.NewGuid();
                    task.dataCreazione = DateTime.Now;
                    task.dataUltimaModifica = DateTime.Now;
                    task.remoteFile = this.remoteFile;
                    task.localFile = this.localFile;
                    task.nDone = 0;
                    task.chunkSize = chunkSize;
                    task.completed = false;
                    task.descrizione = this.description;
                    task.Save();
                    // The chunk size goes in both as an argument and through the record, and here
                    // the two hold the same value.
                    result = await this.UploadInChunksAsync(this.remoteFile, fileStream, dropboxClient, task.gid, chunkSize);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns false when the record is missing, when no session id is available past the first
    /// chunk, or when a Dropbox call throws anything other than an offset lookup error. Each chunk
    /// is sent at offset chunkIndex × chunkSize.
    /// </summary>
    private async Task<bool> UploadInChunksAsync(string remoteFile, FileStream fs, DropboxClient dbx, Guid taskID, int chunkSize)
    {
        bool result;
        using (Session session = new Session())
        {
            // Loaded in a new session by the key UploadAsync generated. A missing record ends the
            // upload with false before anything is sent.
            ongoingTasks task = session.GetObjectByKey<ongoingTasks>(taskID);
            if (task == null)
            {
                result = false;
            }
            else
            {
                // Uses the stored chunk size. A 10,000,000-byte stream with 200,000-byte chunks
                // gives 50, and a final partial chunk still counts as one.
                int totalChunks = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(fs.Length) / task.chunkSize));
                if (this.chunkCountHandler != null)
                {
                    this.chunkCountHandler(totalChunks);
                }
                // One buffer is reused for every chunk; each chunk's upload is awaited before the
                // next read overwrites it.
                byte[] buffer = new byte[chunkSize];
                string sessionId = null;
                int chunkIndex = 0;
                // When the record already counts finished chunks, the stored session id is reused
                // and both the stream and the index skip ahead, instead of a new session being
                // started.
                if (task.nDone > 0)
                {
                    sessionId = task.dbSession;
                    fs.Seek(Convert.ToInt64((task.nDone + 1) * task.chunkSize), SeekOrigin.Begin);
                    chunkIndex = task.nDone + 1;
                }
                while (chunkIndex <= totalChunks - 1)
                {
                    // The last read can return fewer than chunkSize bytes, and the memory stream
                    // below wraps only the bytes actually read.
                    int bytesRead = fs.Read(buffer, 0, chunkSize);
                    Console.WriteLine(string.Format(StringLookup.gx(-129540296), chunkIndex, totalChunks));
                    using (MemoryStream memoryStream = new MemoryStream(buffer, 0, bytesRead))
                    {
                        try
                        {
                            // Chunk 0 opens the session without closing it. The id is saved at
                            // once so that later chunks, and any later run from the record, can
                            // append to it.
                            if (chunkIndex == 0)
                            {
                                UploadSessionStartResult uploadSessionStartResult = await dbx.Files.UploadSessionStartAsync(false, null, null, memoryStream);
                                sessionId = uploadSessionStartResult.SessionId;
                                task.dbSession = sessionId;
                                task.dataUltimaModifica = DateTime.Now;
                                task.Save();
                            }
                            else if (string.IsNullOrWhiteSpace(sessionId))
                            {
                                // Without a session id no chunk past the first can be placed. The
                                // record is therefore marked completed so it is no longer pending,
                                // and the failure is reported silently.
                                try
                                {
                                    task.completed = true;
                                    task.Save();
                                }
                                catch (Exception e)
                                {
                                    new clsErrorHandler(StringLookup.gx(-129540327), e, StringLookup.gx(-129540241)).handleErrorSilently();
                                }
                                new clsErrorHandler(StringLookup.gx(-129540277), null, StringLookup.gx(-129540180)).handleErrorSilently();
                                result = false;
                                return result;
                            }
                            else
                            {
                                // The cursor offset is the number of bytes already sent: chunk 3
                                // with 200,000-byte chunks starts at 600,000.
                                UploadSessionCursor uploadSessionCursor = new UploadSessionCursor(sessionId, Convert.ToUInt64(chunkSize) * Convert.ToUInt64(chunkIndex));
                                // The last chunk goes through the finish call, which commits the
                                // file to this.remoteFile with autorename set. The per-chunk
                                // callbacks are not raised for it, because the loop breaks out
                                // first.
                                if (chunkIndex == totalChunks - 1)
                                {
                                    await dbx.Files.UploadSessionFinishAsync(uploadSessionCursor, new CommitInfo(this.remoteFile, null, true, null, false, null, false), null, memoryStream);
                                    task.completed = true;
                                    task.dataUltimaModifica = DateTime.Now;
                                    task.Save();
                                    // The record is marked completed and the main form logs the
                                    // completion under the task id before the completed
                                    // subscribers run.
                                    Program.GetMainForm().LogTaskCompletion(task.gid, StringLookup.gx(-129540100), StringLookup.gx(-129540110), StringLookup.gx(-129540133), ImageResources.GetSvgImage2());
                                    if (this.completedHandler != null)
                                    {
                                        this.completedHandler();
                                    }
                                    result = true;
                                    break;
                                }
                                // Middle chunks are appended without closing the session.
                                await dbx.Files.UploadSessionAppendV2Async(uploadSessionCursor, false, null, memoryStream);
                                // nDone becomes the count of chunks 0 through chunkIndex. A failed
                                // save is only reported, so the upload carries on.
                                task.nDone = chunkIndex + 1;
                                try
                                {
                                    task.dataUltimaModifica = DateTime.Now;
                                    task.Save();
                                }
                                catch (Exception e)
                                {
                                    new clsErrorHandler(StringLookup.gx(-129542101), e).handleErrorSilently();
                                }
                            }
                        }
                        catch (ApiException<UploadSessionLookupError> ex)
                        {
                            // The chunk index is derived from the offset the service reports. For
                            // example, 1,000,000 with 250,000-byte chunks gives 4. The stream goes
                            // back to that chunk, which is sent next without the increment below.
                            chunkIndex = Convert.ToInt32(ex.ErrorResponse.AsIncorrectOffset.Value.CorrectOffset / Convert.ToUInt64(chunkSize));
                            fs.Seek(Convert.ToInt64(chunkSize) * chunkIndex, SeekOrigin.Begin);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // Any other failure marks the record completed so it is not resumed,
                            // logs the outcome and shows a modal error report before returning
                            // false.
                            task.completed = true;
                            task.Save();
                            Program.GetMainForm().LogTaskCompletion(task.gid, StringLookup.gx(-129540367), StringLookup.gx(-129540374), StringLookup.gx(-129542133), ImageResources.GetSvgImage5());
                            using (ErrorReportForm errorForm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129542048), ex)))
                            {
                                errorForm.ShowDialog();
                            }
                            result = false;
                            return result;
                        }
                        try
                        {
                            // Exceptions thrown by progress subscribers are swallowed so they
                            // cannot abort the upload.
                            if (this.chunkUploadedHandler != null)
                            {
                                this.chunkUploadedHandler(chunkIndex);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    chunkIndex++;
                }
                // Reached when the loop runs out without the finish step breaking out, such as
                // when the record's done count already covers every chunk.
                result = true;
            }
        }
        return result;
    }

    internal string GetRemotePath()
    {
        return this.remoteFile;
    }

    /// <summary>
    /// Changes the path used by the single-request upload and by the chunked commit, so it takes
    /// effect only if called before UploadAsync.
    /// </summary>
    internal void SetRemotePath(string newVal)
    {
        this.remoteFile = newVal;
    }

    private readonly string localFile;

    /// <summary>
    /// Not readonly because SetRemotePath may replace it after construction.
    /// </summary>
    private string remoteFile;

    private readonly string description;

    /// <summary>
    /// The three handler fields are changed only through the compare-exchange loops above and are
    /// null while nothing is subscribed.
    /// </summary>
    private CompletedHandler completedHandler;

    private ChunkUploadedHandler chunkUploadedHandler;

    private ChunkCountHandler chunkCountHandler;

    /// <summary>
    /// Receives the index of a chunk just appended. The single-request path passes the fixed value
    /// 20 instead.
    /// </summary>
    internal delegate void ChunkUploadedHandler(int chunkIndex);

    /// <summary>
    /// Receives the total chunk count once, before the first chunk is read.
    /// </summary>
    internal delegate void ChunkCountHandler(int chunkCount);

    internal delegate void CompletedHandler();
}
