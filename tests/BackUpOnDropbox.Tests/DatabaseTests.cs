/*
 * Exercises the local SQLite database through Program's non-public CheckDatabase and
 * CreateDatabase, reached by reflection, and through MainForm's history page and closing. Ready
 * prepares the database and stores an installation GUID only when none is stored. Sql and Names
 * open the same file with raw SQL to break or inspect its schema. Dialogs opened during a call are
 * answered through TestHost.Answering, whose result is the caption of the dialog seen, or null if
 * none opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.UserSkins;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using Mono.Data.Sqlite;
using nfbka_db;
using Xunit;

// The local database at start and the history page, through Program, AppSettings and MainForm.
public class DatabaseTests
{
    private static string Cs => AppSettings.GetConnectionString();
    private static string Db => AppSettings.GetDatabaseFilePath();

    /// <summary>
    /// Finds a non-public static method of Program by name and invokes it; the result is the
    /// method's boxed return value.
    /// </summary>
    private static object Call(string name, params object[] args) =>
        typeof(Program).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

    // Runs Program.CheckDatabase, answering the first dialog with OK; returns that dialog's caption.
    private static string? Check()
    {
        bool ok = false;
        // ok is set inside the lambda because Answering returns the dialog caption, not the call's
        // result.
        string? seen = TestHost.Answering(() => ok = (bool)Call("CheckDatabase", Cs), f => f.DialogResult = DialogResult.OK);
        Assert.True(ok);
        return seen;
    }

    private static void Ready()
    {
        LocalDb.Ready();
        // An empty GUID would send CheckDatabase down its first-run branch, so a new one is stored
        // only when it is missing.
        if (string.IsNullOrEmpty(AppSettings.GetInstallationGuid()))
            AppSettings.SetInstallationGuid(Guid.NewGuid().ToString());
    }

    private static void Sql(string sql)
    {
        using var c = new SqliteConnection(Cs);
        c.Open();
        using var cmd = new SqliteCommand(sql, c);
        cmd.ExecuteNonQuery();
    }

    private static List<string> Names(string sql)
    {
        var names = new List<string>();
        using var c = new SqliteConnection(Cs);
        c.Open();
        using var cmd = new SqliteCommand(sql, c);
        using var r = cmd.ExecuteReader();
        while (r.Read())
            names.Add((string)r["name"]);
        return names;
    }

    private static List<string> Tables() => Names("SELECT name FROM sqlite_master WHERE type='table'");

    private static MainForm Shown()
    {
        BonusSkins.Register();
        MainForm form = new MainForm();
        TestHost.Answering(() => { form.Show(); Application.DoEvents(); }, m => m.DialogResult = DialogResult.OK);
        return form;
    }

    /// <summary>
    /// Yields every descendant control depth first, each control before its own children.
    /// </summary>
    private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

    // The first-run branch (no installation GUID) also saves Application.ProductVersion, which under
    // the test host is not a version; the file and tables come from CreateDatabase on both branches.
    [Fact]
    public void DeletedFileIsRecreatedWithItsTablesAfterAWarning()
    {
        Ready();
        // With the file gone, CheckDatabase must show a warning whose caption matches the
        // looked-up string.
        File.Delete(Db);

        Assert.Equal(StringLookup.gx(-129537642), Check());
        // Subset rather than Equal, so other tables in the file do not fail the test.
        Assert.Subset(new HashSet<string>(Tables()), new HashSet<string> { "tINI", "log", "ongoingTasks", "innerLog" });
    }

    [Fact]
    public void LowerStoredVersionAddsWhatTheTablesLack()
    {
        Ready();
        // Drops innerLog and replaces ongoingTasks with a one-column table, leaving the upgrade
        // both a missing table and a missing column to add.
        Sql("DROP TABLE innerLog; DROP TABLE ongoingTasks; CREATE TABLE ongoingTasks (gid TEXT PRIMARY KEY)");
        // A stored version below the program's own must take the upgrade path, which is expected
        // to open no dialog.
        InstallationIdentity.SaveStoredVersion("0.0.1");

        Assert.Null(Check());
        Assert.Contains("innerLog", Tables());
        Assert.Contains("dbSession", Names("PRAGMA table_info(ongoingTasks)"));
        Assert.Equal(AppSettings2.GetVersion(), InstallationIdentity.LoadStoredVersion());
    }

    [Fact]
    public void SettingsAreThereAfterARestart()
    {
        Ready();
        AppSettings.SetDatabaseName("Prima S.r.l.");
        AppSettings.SetDatabaseName("Seconda S.r.l.");
        // A new start builds a new data layer.
        typeof(DatabaseSettingsStore).GetField("dataLayer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        // The data layer was cleared just above, so this read builds a new one from the stored
        // file, and only the second save may show.
        Assert.Equal("Seconda S.r.l.", AppSettings.GetDatabaseName());
    }

    [Fact]
    public void LoggedEventsShowOnTheHistoryPageNewestFirst()
    {
        Ready();
        MainForm form = Shown();
        try
        {
            // Brings up the history page, whose grid is searched for below.
            All(form).OfType<Button>().Single(b => b.Text == "Servizi cloud").PerformClick();
            form.LogTaskEvent("vecchio", "/storia/old.zip", DateTime.Now.AddHours(-2), "prima", "t", "m", ImageResources.GetSvgImage2());
            form.LogTaskEvent("nuovo", "/storia/new.zip", DateTime.Now.AddHours(-1), "dopo", "t", "m", ImageResources.GetSvgImage2());

            DataGridView grid = All(form).OfType<nfbka.LogViewControl>().Single().Controls.Cast<Control>().SelectMany(All).OfType<DataGridView>().Single();
            List<string> rows = grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
            int newer = rows.FindIndex(r => r.Contains("/storia/new.zip")), older = rows.FindIndex(r => r.Contains("/storia/old.zip"));
            // The range holds only when both rows are found and the newer one comes first: a
            // missing row gives -1, and with older at -1 the range 0..-2 fails.
            Assert.InRange(newer, 0, older - 1);
            Assert.Contains("|nuovo|dopo", rows[newer]);
        }
        finally
        {
            form.Dispose();
            // Clears the form registered with Program, so later tests do not start with this
            // disposed form.
            Program.SetMainForm(null);
        }
    }

    [Fact]
    public void ClosingWithAnOpenUploadAsksAndNoKeepsTheWindow()
    {
        Ready();
        using Session session = new Session();
        // A saved, unfinished upload row is what makes closing ask first.
        ongoingTasks task = new ongoingTasks(session) { gid = Guid.NewGuid(), remoteFile = "/aperto.zip" };
        task.Save();
        MainForm form = Shown();

        // No cancels the close and keeps the form visible; Yes then lets it close and dispose.
        Assert.NotNull(TestHost.Answering(() => form.Close(), m => m.DialogResult = DialogResult.No));
        Assert.True(form.Visible);
        Assert.NotNull(TestHost.Answering(() => form.Close(), m => m.DialogResult = DialogResult.Yes));
        Assert.True(form.IsDisposed);
        Program.SetMainForm(null);
        // Removes the row so closings in other tests are not asked about it.
        task.Delete();
    }

    [Fact]
    public void MissingTableIsASchemaErrorAndCreateDatabaseRestoresItKeepingTheFile()
    {
        Ready();
        // A user name is saved first, to show that settings survive CreateDatabase.
        AppSettings.SetDbUserName("utente");
        Sql("DROP TABLE log");
        MainForm form = new MainForm();
        try
        {
            // With log dropped, writing an event throws SchemaCorrectionNeededException and leaves
            // the table absent.
            Assert.Throws<SchemaCorrectionNeededException>(() => form.LogTaskEvent("s", "/r.zip", DateTime.Now, "d", "t", "m", null));
            Assert.DoesNotContain("log", Tables());

            // Answering No to "overwrite?" keeps the file and applies the schema onto it.
            Assert.NotNull(TestHost.Answering(() => Call("CreateDatabase", Cs), m => m.DialogResult = DialogResult.No));
            Assert.Contains("log", Tables());
            Assert.Equal("utente", AppSettings.GetDbUserName());
        }
        finally
        {
            form.Dispose();
            Program.SetMainForm(null);
        }
    }
}
