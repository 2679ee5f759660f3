/*
 * Checks that settings persist and that errors are reported. The activation flag and skin name
 * must survive a simulated restart. A connection written to the registry must load into
 * nf_getCConnect. clsErrorHandler must show a read-only report and append every report to its log
 * file. Riavvia clears AppSettings2's cached settings, so the next read goes back to storage.
 * Tests that change shared state restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using synoTro;
using Xunit;

public class MakerClassesTests
{
    private static void Riavvia()
    {
        // Nulls the private static _localSettings field, so the next access has to load the
        // settings again.
        typeof(AppSettings2).GetField("_localSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void ActivationFlagAndSkin_AreReadBackAfterRestart()
    {
        // The current values are kept so the finally block can put them back for other tests.
        bool flag = GenuineValidator.LoadActivationFlag();
        string skin = AppSettings.GetSkinName();
        try
        {
            GenuineValidator.SaveActivationFlag(true);
            AppSettings.SetSkinName("Office 2019 Colorful");
            Riavvia();
            Assert.True(GenuineValidator.LoadActivationFlag());
            Assert.Equal("Office 2019 Colorful", AppSettings.GetSkinName());
            // The settings file name is the assembly title followed by \agentSettings.
            Assert.Equal(AppSettings2.GetAssemblyTitle() + @"\agentSettings", AppSettings2.GetSettingsFileName());
        }
        finally
        {
            GenuineValidator.SaveActivationFlag(flag);
            AppSettings.SetSkinName(skin);
        }
    }

    [Fact]
    public void NfGetCConnect_LoadsConnectionStoredInRegistry()
    {
        // Writes five values under the CConnect key's ENT subpath, which the object below reads
        // when ENT is set.
        RegistryStore.WriteValues("CConnect", "ENT", new Dictionary<string, string>
        {
            ["DataSourceName"] = @"SRV01\SQLEXPRESS", ["dbName"] = "Contabilita", ["sqlAuthType"] = "1", ["dbUserName"] = "sa", ["dbPass"] = "segreta"
        });
        try
        {
            nf_getCConnect conn = new nf_getCConnect { ENT = true };
            Assert.Equal(@"SRV01\SQLEXPRESS", conn.DataSourceName);
            Assert.Equal("Contabilita", conn.dbName);
            // The stored string "1" comes back as the short 1.
            Assert.Equal((short)1, conn.sqlAuthType);
            Assert.Equal("sa", conn.dbUserName);
            Assert.Equal("segreta", conn.dbPass);
            // Values written with no relative path sit on the base key itself and read back from it.
            RegistryStore.WriteValues("CConnect", null, new Dictionary<string, string> { ["dbName"] = "Radice" });
            Assert.Equal("Radice", RegistryStore.ReadValues("CConnect", null)["dbName"]);
            // A relative path of a single space reads the same base key as null.
            Assert.Equal("Radice", RegistryStore.ReadValues("CConnect", " ")["dbName"]);
        }
        finally
        {
            // Removes the whole CConnect tree; false means no exception when it is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryStore.rootKeyPath + @"\CConnect", false);
        }
    }

    [Fact]
    public void HandleError_ShowsReadOnlyReport_AndLogsIt()
    {
        // A random marker ties the report text and the log entry to this test's own exception.
        string marca = Guid.NewGuid().ToString("N");
        clsErrorHandler errore = new clsErrorHandler("Avvio programma", new InvalidOperationException("file mancante " + marca), "Avvio non riuscito");
        string testo = null;
        bool solaLettura = false;
        DialogResult chiusura = DialogResult.None;
        Exception fallo = null;
        // The dialog is read inside the callback while it is open. Exceptions are caught so that a
        // missing control shows up in the asserts instead of leaving the dialog open.
        string titolo = TestHost.Answering(() => errore.handleError(true), f =>
        {
            try
            {
                TextBox report = (TextBox)f.Controls.Find("txtReport", true)[0];
                testo = report.Text;
                solaLettura = report.ReadOnly;
                ((IButtonControl)f.Controls.Find("btnChiudi", true)[0]).PerformClick();
                chiusura = f.DialogResult;
            }
            catch (Exception ex)
            {
                fallo = ex;
            }
            // Closes the dialog if the button did not, so handleError can return.
            if (f.DialogResult == DialogResult.None)
                f.Close();
        });
        Assert.Null(fallo);
        Assert.NotNull(titolo);
        Assert.True(solaLettura);
        Assert.Contains("file mancante " + marca, testo);
        Assert.Equal(DialogResult.OK, chiusura);
        Assert.Contains("file mancante " + marca, File.ReadAllText(clsErrorHandler.GetLogFilePath()));
    }

    [Fact]
    public void HandleErrorSilently_AppendsEachReportWithStack()
    {
        string marca = Guid.NewGuid().ToString("N");
        try
        {
            // Thrown and caught so the exception carries a stack trace naming this test method,
            // which the log is then checked for.
            throw new IOException("primo " + marca);
        }
        catch (Exception ex)
        {
            new clsErrorHandler("Upload", ex).handleErrorSilently();
        }
        // With no exception, both the message and the Log property are still expected in the log.
        new clsErrorHandler("Upload", null, "secondo " + marca) { Log = "dettaglio " + marca }.handleErrorSilently();
        string log = File.ReadAllText(clsErrorHandler.GetLogFilePath());
        Assert.Contains("primo " + marca, log);
        Assert.Contains(nameof(HandleErrorSilently_AppendsEachReportWithStack), log);
        Assert.Contains("secondo " + marca, log);
        Assert.Contains("dettaglio " + marca, log);
    }
}
