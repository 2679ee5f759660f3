/*
 * Tests ConnectionSettingsPanel by filling its private editors through LocalDb reflection and
 * saving through its private OnSaveClick handler. The values are then read back from a new panel
 * and from AppSettings. Page loads the stored settings first and then overwrites every field, so
 * each test starts from known input. Save closes any dialog that opens and returns its caption, so
 * null means the save raised no warning.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraEditors;
using Xunit;

public class SettingsPageTests
{
    public SettingsPageTests()
    {
        LocalDb.Ready();
    }

    private static ConnectionSettingsPanel Page(string server, string database, int login, string user, string password)
    {
        ConnectionSettingsPanel page = new ConnectionSettingsPanel();
        page.LoadSettings();
        LocalDb.Field<TextEdit>(page, "txtServer").Text = server;
        LocalDb.Field<TextEdit>(page, "txtDatabase").Text = database;
        // On index 1 the user and password fields stay enabled; index 0 disables both, as the last
        // test shows.
        LocalDb.Field<ComboBox>(page, "cbLogin").SelectedIndex = login;
        LocalDb.Field<TextEdit>(page, "txtUser").Text = user;
        LocalDb.Field<TextEdit>(page, "txtPassword").Text = password;
        return page;
    }

    // Saves as the button does; returns the title of a warning, if one opened.
    private static string? Save(ConnectionSettingsPanel page)
    {
        return TestHost.Answering(() => LocalDb.Call(page, "OnSaveClick", null, EventArgs.Empty), f => f.Close());
    }

    [Fact]
    public void SavedConnectionIsLoadedAgainAndIsWhatTheBackupUses()
    {
        Assert.Null(Save(Page(@"SRV\SQL", "Ditta", 1, "sa", "segreta")));

        ConnectionSettingsPanel again = new ConnectionSettingsPanel();
        again.LoadSettings();
        Assert.Equal(@"SRV\SQL", LocalDb.Field<TextEdit>(again, "txtServer").Text);
        Assert.Equal("Ditta", LocalDb.Field<TextEdit>(again, "txtDatabase").Text);
        // The login choice comes back as the same index that GetSqlAuthType returns below.
        Assert.Equal(1, LocalDb.Field<ComboBox>(again, "cbLogin").SelectedIndex);
        Assert.Equal("sa", LocalDb.Field<TextEdit>(again, "txtUser").Text);
        Assert.Equal("segreta", LocalDb.Field<TextEdit>(again, "txtPassword").Text);
        Assert.Equal(@"SRV\SQL", AppSettings.GetServerName());
        Assert.Equal("Ditta", AppSettings.GetDatabaseName());
        Assert.Equal(1, AppSettings.GetSqlAuthType());
        Assert.Equal("sa", AppSettings.GetDbUserName());
        Assert.Equal("segreta", AppSettings.GetDbPassword());
    }

    [Fact]
    public void SavingWithoutADatabaseWarns()
    {
        // An empty database name must make the save open a warning.
        Assert.NotNull(Save(Page(@"SRV\SQL", "", 0, "", "")));
    }

    [Fact]
    public void AWindowsLoginAsksForNoUserOrPassword()
    {
        ConnectionSettingsPanel page = Page(@"SRV\SQL", "Ditta", 1, "sa", "segreta");
        Assert.True(LocalDb.Field<TextEdit>(page, "txtUser").Enabled);
        // Changing the index alone disables both fields, with no save.
        LocalDb.Field<ComboBox>(page, "cbLogin").SelectedIndex = 0;
        Assert.False(LocalDb.Field<TextEdit>(page, "txtUser").Enabled);
        Assert.False(LocalDb.Field<TextEdit>(page, "txtPassword").Enabled);
    }
}
