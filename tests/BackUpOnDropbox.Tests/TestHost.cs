using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

/// <summary>
/// Gives every test run its own folders: the user's settings, and the folders the SQL Server and
/// Dropbox stand-ins work in.
/// </summary>
internal static class TestHost
{
    internal static readonly string Root = Path.Combine(Path.GetTempPath(), "backup-agent-tests-" + Guid.NewGuid().ToString("N"));

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        // test.runsettings gives the test host its own HOME; what an earlier run left there goes.
        string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        if (home.EndsWith("backup-agent-tests") && Directory.Exists(home))
            Directory.Delete(home, true);
        Directory.CreateDirectory(Root);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(Root, "sqlserver"));
        Environment.SetEnvironmentVariable("DROPBOX_STANDIN_DIR", Path.Combine(Root, "dropbox"));
    }

    /// <summary>
    /// Runs <paramref name="answer"/> on the first modal window that opens while
    /// <paramref name="action"/> runs on this (UI) thread, then returns that window's text.
    /// </summary>
    internal static string? Answering(Action action, Action<Form> answer)
    {
        string? seen = null;
        using Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            Form? modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (modal == null)
                return;
            timer.Stop();
            seen = modal.Text;
            answer(modal);
        };
        timer.Start();
        action();
        return seen;
    }
}
