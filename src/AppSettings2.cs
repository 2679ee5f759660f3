/*
 * Static helpers for the settings store and for entry-assembly metadata. GetSettings lazily
 * creates one shared file-backed DNSettings whose percorso is a registry-style path built from the
 * assembly title. SetSetting writes through that instance, passing its first two arguments through
 * CryptoHelper.EncryptValue. The version getters all read the entry assembly's version.
 */
using System;
using System.Reflection;
using caltevex.com;
using nfbka_db;
using nfbka;

public sealed class AppSettings2
    {
    private static DNSettings? _localSettings;

    private AppSettings2()
    {
        _localSettings = null;
    }

    public static string GetSettingsFolder()
    {
        return string.Format(@"Software\{0}", AppSettings2.GetAssemblyTitle());
    }

    public static DNSettings GetSettings()
    {
        // The first call creates the shared instance, and later calls return the same object with
        // its percorso already set.
        if (AppSettings2._localSettings == null)
        {
            AppSettings2._localSettings = new DNSettings(DNSettings.eTipoStorage.File);
            AppSettings2._localSettings.percorso = AppSettings2.GetSettingsFolder();
        }

        return AppSettings2._localSettings;
    }

    public static string GetDefaultSection()
    {
        return StringLookup.gx(-129537852);
    }

    public static string GetSettingsFileName()
    {
        // Substring(9) drops the 9-character "Software\" prefix, so a title of "App" gives
        // "App\agentSettings".
        return AppSettings2.GetSettingsFolder().Substring(9) + @"\agentSettings";
    }

    public static void SetSetting(string sazienda, string sserver, string sdesc)
    {
        AppSettings2.GetSettings().setValue(CryptoHelper.EncryptValue(sazienda), CryptoHelper.EncryptValue(sserver), sdesc);
    }

    public static bool Is64BitProcess()
    {
        // IntPtr is 8 bytes in a 64-bit process and 4 in a 32-bit one.
        return IntPtr.Size == 8;
    }

    public static string? GetAssemblyTitle()
    {
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        // This expects the entry assembly to carry an AssemblyTitleAttribute, because element [0]
        // is read directly. A blank title falls back to the assembly's simple name.
        string? title = ((AssemblyTitleAttribute)entryAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0])?.Title;
        if (string.IsNullOrWhiteSpace(title))
        {
            title = entryAssembly.GetName().Name;
        }

        return title;
    }

    public static int GetMajorVersion()
    {
        return Assembly.GetEntryAssembly().GetName().Version.Major;
    }

    public static int GetMinorVersion()
    {
        return Assembly.GetEntryAssembly().GetName().Version.Minor;
    }

    public static int GetBuildVersion()
    {
        return Assembly.GetEntryAssembly().GetName().Version.Build;
    }

    public static Version GetVersion()
    {
        return Assembly.GetEntryAssembly().GetName().Version;
    }
}
