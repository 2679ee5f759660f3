/*
 * Tests DropboxUploader against the folder named by DROPBOX_STANDIN_DIR, which TestHost.Init sets
 * under a fresh per-run root. Each test builds a local file of seeded random bytes and runs an
 * upload through Run. It then compares bytes at the mapped cloud path and reads the ongoingTasks
 * and log rows through XPO. LocalDb.Ready must come first where the database is read, so
 * XpoDefault.DataLayer points at the created file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Dropbox.Api;
using nfbka_db;
using Xunit;

public class UploadTests
{
    private static readonly string Cloud = Environment.GetEnvironmentVariable("DROPBOX_STANDIN_DIR");

    /// <summary>
    /// A fixed seed gives the same bytes on every run, and different seeds give different contents,
    /// which the rename test relies on to tell its two files apart.
    /// </summary>
    private static string LocalFile(int length, int seed)
    {
        byte[] data = new byte[length];
        new Random(seed).NextBytes(data);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
        File.WriteAllBytes(path, data);
        return path;
    }

    /// <summary>
    /// Maps a remote path to its file under Cloud, e.g. "/small/one.zip" becomes
    /// Cloud/small/one.zip, by dropping the leading slash and switching separators.
    /// </summary>
    private static string InCloud(string remote) => Path.Combine(Cloud, remote.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));

    // Runs the upload on this thread with the Windows Forms context, as the program's UI thread does.
    private static bool Run(DropboxUploader uploader)
    {
        SynchronizationContext old = SynchronizationContext.Current;
        // With this context, awaits inside UploadAsync resume on this thread, as they would on the
        // program's UI thread.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        try
        {
            Task<bool> task = uploader.UploadAsync();
            while (!task.IsCompleted)
            {
                // Continuations posted to the context only run while messages are pumped, so
                // waiting on task without DoEvents would block them forever.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return task.GetAwaiter().GetResult();
        }
        finally
        {
            // Restored in finally so a failed upload does not leave later tests on this thread
            // with the Windows Forms context.
            SynchronizationContext.SetSynchronizationContext(old);
        }
    }

    [Fact]
    public void SmallFileGoesInOneRequest()
    {
        LocalDb.Ready();
        string local = LocalFile(6000, 1);
        DropboxUploader uploader = new DropboxUploader(local, "piccolo");
        uploader.SetRemotePath("/small/one.zip");
        int completed = 0;
        uploader.AddCompleted(() => completed++);
        int chunkCounts = 0;
        uploader.AddChunkCount(n => chunkCounts++);

        Assert.True(Run(uploader));
        Assert.Equal(1, completed);
        // A file of 6,000 bytes is sent without the chunked path, so the chunk-count callback
        // never fires.
        Assert.Equal(0, chunkCounts);
        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(InCloud("/small/one.zip")));
        using (Session session = new Session())
            Assert.Null(session.FindObject<ongoingTasks>(CriteriaOperator.Parse("remoteFile=?", "/small/one.zip")));
    }

    [Fact]
    public void LargeFileGoesThroughSessionAndIsLogged()
    {
        LocalDb.Ready();
        // 2,000,003 bytes: 50 chunks of 40,001 bytes, the last one shorter.
        string local = LocalFile(2000003, 2);
        DropboxUploader uploader = new DropboxUploader(local, "grande");
        uploader.SetRemotePath("/large/big.zip");
        List<int> counts = new List<int>(), chunks = new List<int>();
        uploader.AddChunkCount(counts.Add);
        uploader.AddChunkUploaded(chunks.Add);
        int completed = 0;
        uploader.AddCompleted(() => completed++);

        // The history row is written by MainForm, which registers itself as Program creates it.
        MainForm form = new MainForm();
        try
        {
            Assert.True(Run(uploader));
        }
        finally
        {
            form.Dispose();
            Program.SetMainForm(null);
        }
        // The chunk count is reported once, before any chunk is sent.
        Assert.Equal(new[] { 50 }, counts);
        Assert.Equal(1, completed);
        // The last chunk commits the file and is not reported.
        Assert.Equal(Enumerable.Range(0, 49), chunks);
        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(InCloud("/large/big.zip")));
        using (Session session = new Session())
        {
            ongoingTasks task = session.FindObject<ongoingTasks>(CriteriaOperator.Parse("remoteFile=?", "/large/big.zip"));
            Assert.NotNull(task);
            Assert.True(task.completed);
            Assert.Equal(40001, task.chunkSize);
            // Matches the 49 reported chunks rather than all 50.
            Assert.Equal(49, task.nDone);
            Assert.False(string.IsNullOrEmpty(task.dbSession));
            log history = session.FindObject<log>(CriteriaOperator.Parse("remoteFile=?", "/large/big.zip"));
            Assert.NotNull(history);
            Assert.Equal(StringLookup.gx(-129540100), history.stato);
            Assert.Equal("grande", history.descrizione);
        }
    }

    [Fact]
    public void AChunkTheServiceLacksIsSentAgainFromItsOffset()
    {
        LocalDb.Ready();
        // 3,990 bytes with a 1,000-byte chunk size give four chunks, the last 990 bytes long.
        string local = LocalFile(3990, 5);
        DropboxUploader uploader = new DropboxUploader(local, "ripreso");
        uploader.SetRemotePath("/again/resent.zip");
        using DropboxClient client = new DropboxClient(null, null, null);
        using FileStream fs = File.OpenRead(local);
        // The service holds only the first 1,000-byte chunk while the task record says more is done.
        string sessionId = client.Files.UploadSessionStartAsync(false, null, null, new MemoryStream(File.ReadAllBytes(local), 0, 1000)).Result.SessionId;
        Guid gid = Guid.NewGuid();
        using (Session session = new Session())
            new ongoingTasks(session) { gid = gid, dataCreazione = DateTime.Now, dataUltimaModifica = DateTime.Now, remoteFile = "/again/resent.zip", localFile = local, nDone = 1, chunkSize = 1000, descrizione = "ripreso", dbSession = sessionId }.Save();

        MainForm form = new MainForm();
        try
        {
            MethodInfo chunked = typeof(DropboxUploader).GetMethod("UploadInChunksAsync", BindingFlags.NonPublic | BindingFlags.Instance)!;
            // Invoked through Task.Run, the call runs on a pool thread with no Windows Forms
            // context, so waiting on it here cannot block its continuations; the final argument
            // matches the record's chunkSize.
            Task<bool> upload = Task.Run(() => (Task<bool>)chunked.Invoke(uploader, new object[] { "/again/resent.zip", fs, client, gid, 1000 }));
            // The 20-second bound makes a stalled upload fail the test instead of hanging it.
            Assert.True(upload.Wait(TimeSpan.FromSeconds(20)));
            Assert.True(upload.Result);
        }
        finally
        {
            form.Dispose();
            Program.SetMainForm(null);
        }
        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(InCloud("/again/resent.zip")));
    }

    [Fact]
    public void SameNameIsRenamedNotOverwritten()
    {
        LocalDb.Ready();
        string first = LocalFile(3000, 3), second = LocalFile(3000, 4);
        foreach (string local in new[] { first, second })
        {
            DropboxUploader uploader = new DropboxUploader(local, "doppio");
            uploader.SetRemotePath("/twice/same.zip");
            Assert.True(Run(uploader));
        }

        // The first upload keeps the requested path.
        Assert.Equal(File.ReadAllBytes(first), File.ReadAllBytes(InCloud("/twice/same.zip")));
        string[] stored = Directory.GetFiles(InCloud("/twice"));
        // The second upload is stored beside it under another name, so the folder holds exactly
        // two files.
        Assert.Equal(2, stored.Length);
        Assert.Contains(stored, f => File.ReadAllBytes(f).SequenceEqual(File.ReadAllBytes(second)));
    }

    [Fact]
    public void MissingLocalFileThrowsBeforeAnythingIsOpened()
    {
        // The random file name does not exist, and no local database is prepared, so the failure
        // must come before any database or service access.
        DropboxUploader uploader = new DropboxUploader(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), "assente");
        uploader.SetRemotePath("/missing/none.zip");

        Exception ex = Assert.Throws<Exception>(() => uploader.UploadAsync().GetAwaiter().GetResult());
        Assert.Equal(StringLookup.gx(-129540436), ex.Message);
        // No remote folder is created when the local file is missing.
        Assert.False(Directory.Exists(InCloud("/missing")));
    }
}
