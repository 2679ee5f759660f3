using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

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

/// <summary>
/// The local database as the program's first start creates it, and reflection on private members.
/// </summary>
internal static class LocalDb
{
    internal static void Ready()
    {
        string cs = AppSettings.GetConnectionString();
        if (!File.Exists(AppSettings.GetDatabaseFilePath()))
            typeof(Program).GetMethod("CreateDatabase", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, new object[] { cs });
        XpoDefault.DataLayer = XpoDefault.GetDataLayer(cs, AutoCreateOption.None);
    }

    internal static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o);
    }

    internal static void SetField(object o, string name, object? value)
    {
        o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(o, value);
    }

    internal static void Call(object o, string name, params object?[] args)
    {
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(o, args);
    }
}
