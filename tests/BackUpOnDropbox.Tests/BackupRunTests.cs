/*
 * Drives whole backup runs through MainForm, reaching private fields and handlers through
 * LocalDb's reflection helpers. One test stores two times through one TimeRangeControl, reloads
 * them in a second one, and checks that both schedule timers exist afterwards. The other two tests
 * share Run, which points AppSettings at server SRV and a given database, starts a run on the
 * scheduler view, and polls the history page for the row the run leaves.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using Xunit;

public class BackupRunTests
{
    public BackupRunTests()
    {
        LocalDb.Ready();
    }

    /// <summary>
    /// Disposes and nulls both schedule timer fields, so a timer made during a test cannot fire
    /// after it; the null-conditional covers a slot that was never set.
    /// </summary>
    private static void ClearSlots(MainForm form)
    {
        foreach (string slot in new[] { "morningTimer", "afternoonTimer" })
        {
            LocalDb.Field<System.Threading.Timer>(form, slot)?.Dispose();
            LocalDb.SetField(form, slot, null);
        }
    }

    [Fact]
    public void SavedTimesAreReadBackAndBothScheduled()
    {
        using MainForm form = new MainForm();
        try
        {
            // 1438 and 1439 minutes after midnight are 23:58 and 23:59 today, two distinct times
            // for the two slots.
            DateTime morning = DateTime.Today.AddMinutes(1438), afternoon = DateTime.Today.AddMinutes(1439);
            TimeRangeControl saved = new TimeRangeControl();
            foreach ((string name, DateTime at) in new[] { ("MorningBackup", morning), ("AfternoonBackup", afternoon) })
            {
                TimeEdit editor = LocalDb.Field<TimeEdit>(saved, name);
                editor.EditValue = at;
                // The test raises the validation handler rather than relying on EditValue alone,
                // since this handler is the step whose effect the reload below must see.
                LocalDb.Call(saved, "OnTimeValidated", editor, EventArgs.Empty);
            }
            // Removes the timers the saves may have made, so the two NotNull checks below can only
            // pass on timers created by LoadTimes.
            ClearSlots(form);

            TimeRangeControl loaded = new TimeRangeControl();
            loaded.LoadTimes();
            Assert.Equal(morning.TimeOfDay, ((DateTime)LocalDb.Field<TimeEdit>(loaded, "MorningBackup").EditValue).TimeOfDay);
            Assert.Equal(afternoon.TimeOfDay, ((DateTime)LocalDb.Field<TimeEdit>(loaded, "AfternoonBackup").EditValue).TimeOfDay);
            Assert.NotNull(LocalDb.Field<System.Threading.Timer>(form, "morningTimer"));
            Assert.NotNull(LocalDb.Field<System.Threading.Timer>(form, "afternoonTimer"));
        }
        finally
        {
            ClearSlots(form);
        }
    }

    // One run as a schedule timer starts it; returns the row the history page then shows.
    private static nfbka_db.log? Run(string database)
    {
        AppSettings.SetServerName("SRV");
        AppSettings.SetDatabaseName(database);
        AppSettings.SetSqlAuthType(0);
        // Each run starts from an empty backup folder.
        string backups = Path.Combine(AppSettings.GetAppDataFolder(), StringLookup.gx(-129546875));
        if (Directory.Exists(backups))
            Directory.Delete(backups, true);
        Directory.CreateDirectory(backups);

        using MainForm form = new MainForm();
        form.Show();
        // The GUID makes the description unique, so the lookup below cannot match a row left by an
        // earlier run.
        string serv = "Avvio pianificato: " + database + " " + Guid.NewGuid();
        LocalDb.Field<BackupView>(form, "ucSchedulerOnOff").BeginSync(serv);
        IListSource history = LocalDb.Field<XPCollection>(LocalDb.Field<nfbka.LogViewControl>(form, "ucJobHistory"), "logCollection");
        nfbka_db.log? row = null;
        // Polls every 50 ms for up to 30 s, pumping the message loop so the form can process the
        // run; returns null if no matching row appeared.
        for (DateTime until = DateTime.Now.AddSeconds(30); row == null && DateTime.Now < until; Thread.Sleep(50))
        {
            Application.DoEvents();
            row = history.GetList().Cast<nfbka_db.log>().FirstOrDefault(r => r.descrizione == serv);
        }
        return row;
    }

    [Fact]
    public void ARunTakesTheDatabaseToTheCloudAndTheHistory()
    {
        string sql = Path.Combine(Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DIR")!, "SRV");
        Directory.CreateDirectory(sql);
        File.WriteAllText(Path.Combine(sql, "Ditta.mdf"), "dati della ditta");

        Assert.Equal(StringLookup.gx(-129540100), Run("Ditta")?.stato);
        string cloud = Environment.GetEnvironmentVariable("DROPBOX_STANDIN_DIR")!;
        // 0x50 0x4B are the first two bytes of a ZIP archive, so at least one file under the cloud
        // folder must be a ZIP.
        Assert.Contains(Directory.GetFiles(cloud, "*", SearchOption.AllDirectories), f => File.ReadAllBytes(f).Take(2).SequenceEqual(new byte[] { 0x50, 0x4B }));
    }

    [Fact]
    public void AFailedBackupEndsTheRunWithAFailureRow()
    {
        // No Assente.mdf is written under the server folder, so the run must end with stato STOP.
        Assert.Equal("STOP", Run("Assente")?.stato);
    }
}
