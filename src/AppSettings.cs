/*
 * Static accessors for the application's named settings, each Get paired with a Set that uses the
 * identical key expression, so a value written by one is read back by the other. Connection,
 * credential, token and schedule values go through DatabaseSettingsStore, while skin, palette and
 * installation GUID go through AppSettings2.GetSettings() with an extra section argument. The path
 * helpers form a chain: Personal folder, app data folder, product folder, database file, and
 * finally the SQLite connection string built from that file.
 */
using System;
using System.IO;
using DevExpress.Xpo.DB;

internal sealed class AppSettings
{
    public AppSettings()
    {
    }

    internal static string GetArchiveSourceFolder()
    {
        // string.Empty is the fallback handed to the store; changing the key here without changing
        // SetArchiveSourceFolder would leave stored values unreachable.
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543662), string.Empty);
    }

    internal static void SetArchiveSourceFolder(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543662), value);
    }

    internal static string GetDatabaseName()
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543678), string.Empty);
    }

    internal static void SetDatabaseName(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543678), value);
    }

    internal static string GetServerName()
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543566), string.Empty);
    }

    internal static void SetServerName(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543566), value);
    }

    internal static short GetSqlAuthType()
    {
        // The cast makes the fallback a short, so the call resolves to the short type
        // SetSqlAuthType writes rather than int.
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543582), (short)0);
    }

    internal static void SetSqlAuthType(short value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543582), value);
    }

    /// <summary>
    /// The key is a fixed prefix plus the name, so each name gets its own entry. GetScheduledTime
    /// must be given the same name, and it returns TimeSpan.Zero when nothing is stored.
    /// </summary>
    internal static void SetScheduledTime(TimeSpan time, string name)
    {
        // A null name concatenates as empty, so it shares the entry of an empty name.
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543601) + name, time);
    }

    internal static string GetSkinName()
    {
        // The third argument selects the section; this pair uses a different API from
        // DatabaseSettingsStore.
        return AppSettings2.GetSettings().getValue(StringLookup.gx(-129543613), string.Empty, StringLookup.gx(-129543504));
    }

    internal static void SetSkinName(string value)
    {
        AppSettings2.GetSettings().setValue(StringLookup.gx(-129543613), value, StringLookup.gx(-129543504));
    }

    /// <summary>
    /// Shares its section with the skin name, while GetInstallationGuid uses a different one.
    /// </summary>
    internal static string GetPaletteName()
    {
        return AppSettings2.GetSettings().getValue(StringLookup.gx(-129543518), string.Empty, StringLookup.gx(-129543504));
    }

    internal static void SetPaletteName(string value)
    {
        AppSettings2.GetSettings().setValue(StringLookup.gx(-129543518), value, StringLookup.gx(-129543504));
    }

    internal static TimeSpan GetScheduledTime(string name)
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543601) + name, default(TimeSpan));
    }

    internal static string GetDbUserName()
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543536), string.Empty);
    }

    internal static void SetDbUserName(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543536), value);
    }

    internal static string GetDbPassword()
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543552), string.Empty);
    }

    internal static void SetDbPassword(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543552), value);
    }

    internal static string GetInstallationGuid()
    {
        return AppSettings2.GetSettings().getValue(StringLookup.gx(-129543440), string.Empty, StringLookup.gx(-129537852));
    }

    internal static void SetInstallationGuid(string value)
    {
        AppSettings2.GetSettings().setValue(StringLookup.gx(-129543440), value, StringLookup.gx(-129537852));
    }

    internal static string GetAppVersion()
    {
        return InstallationIdentity.LoadStoredVersion().ToString();
    }

    internal static void SetAppVersion(string value)
    {
        // Round-trips through System.Version: "1.2.3" reads back as "1.2.3", while a one-part
        // string such as "1" makes Version.Parse throw before anything is saved.
        InstallationIdentity.SaveVersion(Version.Parse(value));
    }

    internal static string GetConnectionString()
    {
        // Recomputed on every call from the folder chain below, so changing any segment moves the
        // database this points at.
        return SQLiteConnectionProvider.GetConnectionString(AppSettings.GetDatabaseFilePath());
    }

    internal static string GetAccessToken()
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543456), string.Empty);
    }

    internal static void SetAccessToken(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543456), value);
    }

    internal static string GetRefreshToken()
    {
        return DatabaseSettingsStore.GetValue(StringLookup.gx(-129543472), string.Empty);
    }

    internal static void SetRefreshToken(string value)
    {
        DatabaseSettingsStore.SetValue(StringLookup.gx(-129543472), value);
    }

    internal static string GetAppDataFolder()
    {
        // Only builds a path string; nothing here creates the folder, and the assembly title
        // becomes the last segment.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringLookup.gx(-129537913), AppSettings2.GetAssemblyTitle());
    }

    internal static string GetProductFolder()
    {
        return Path.Combine(AppSettings.GetAppDataFolder(), StringLookup.gx(-129543485));
    }

    internal static string GetDatabaseFilePath()
    {
        return Path.Combine(AppSettings.GetProductFolder(), StringLookup.gx(-129543372));
    }

    internal static string GetTempFolder()
    {
        // GetRandomFileName yields an eight-character name plus a three-character extension;
        // dropping the extension leaves the eight characters as the folder name.
        string random_file_name = Path.GetRandomFileName();
        random_file_name = Path.GetFileNameWithoutExtension(random_file_name);

        // The directory is not created and each call returns a new name, so callers must keep the
        // returned value and create it themselves.
        return Path.Combine(Path.GetTempPath(), random_file_name);
    }
}
