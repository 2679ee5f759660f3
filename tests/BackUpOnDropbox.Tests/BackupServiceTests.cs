/*
 * Runs BackupService directly and checks what it reports through its callbacks. Run registers a
 * progress callback, treats the device callback as the end of the backup, and fails if it does not
 * come within 30 s. The constructor fixes server SRV with auth type 0 and deletes the expected
 * backup file, so a file left by an earlier run cannot pass a test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

public class BackupServiceTests
{
    private readonly string backupFile;

    public BackupServiceTests()
    {
        LocalDb.Ready();
        AppSettings.SetServerName("SRV");
        AppSettings.SetSqlAuthType(0);
        string folder = Path.Combine(AppSettings.GetAppDataFolder(), StringLookup.gx(-129546875));
        Directory.CreateDirectory(folder);
        backupFile = Path.Combine(folder, StringLookup.gx(-129546764));
        File.Delete(backupFile);
    }

    private static string Run(List<int> percents)
    {
        BackupService service = new BackupService();
        string? device = null;
        using ManualResetEventSlim done = new ManualResetEventSlim();
        // The lock guards the list against callbacks arriving on another thread.
        service.AddProgressCallback(p => { lock (percents) percents.Add(p); });
        service.AddDeviceCallback(name => { device = name; done.Set(); });
        service.StartBackup();
        // The device callback is the end signal, so no backup may still be running after it.
        Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        Assert.False(service.HasRunningBackups());
        return device!;
    }

    [Fact]
    public void TheDatabaseIsCopiedIntoTheBackupFolder()
    {
        AppSettings.SetDatabaseName("Ditta");
        string server = Path.Combine(Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DIR")!, "SRV");
        Directory.CreateDirectory(server);
        byte[] data = new byte[100000];
        new Random(3).NextBytes(data);
        File.WriteAllBytes(Path.Combine(server, "Ditta.mdf"), data);

        List<int> percents = new List<int>();
        Assert.Equal(backupFile, Run(percents));
        Assert.Equal(data, File.ReadAllBytes(backupFile));
        Assert.True(percents.Count > 1);
        // Each reported percent must be strictly higher than the one before, and the last must be
        // 100.
        for (int i = 1; i < percents.Count; i++)
            Assert.True(percents[i] > percents[i - 1]);
        Assert.Equal(100, percents[percents.Count - 1]);
    }

    [Fact]
    public void AMissingDatabaseFailsAndStillReportsItsDevice()
    {
        AppSettings.SetDatabaseName("Assente");
        // Even when the copy fails, the device callback still reports the target path, and no file
        // is left there.
        Assert.Equal(backupFile, Run(new List<int>()));
        Assert.False(File.Exists(backupFile));
    }
}
