/*
 * Starts the application. Main hooks the global exception handlers and sets up skins, then
 * RunApplication checks or creates the XPO database, fills in missing connection settings from
 * nf_getCConnect and installs the default data layer. Next it loads the stored Dropbox tokens and
 * shows the login form when no refresh token is stored. It then runs the activation checks and
 * finally MainForm. Most failures are shown in an ErrorReportForm and not rethrown. The static
 * token and main-form fields are shared state that other code reads and replaces through the
 * getter and setter pairs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.XtraEditors;
using synoTro;
using Microsoft.VisualBasic.FileIO;
using caltevex.com;
using nfbka_db;

internal static class Program
    {
    /// <summary>
    /// Loaded from the access-token setting at startup, replaced after sign-in, and returned by
    /// GetAccessToken.
    /// </summary>
    private static string? accessToken;
    /// <summary>
    /// Loaded from the refresh-token setting. When it is blank at startup, the sign-in dialog is
    /// shown. GetRefreshToken returns it.
    /// </summary>
    private static string? refreshToken;

    // ==================================================================================
    // Gestione della sessione dell'applicazione
    // ==================================================================================
    private static MainForm? mainForm;

    // ==================================================================================
    // Global Functions
    // ==================================================================================
    [STAThread]
    internal static void Main()
    {
        // The handlers are attached first so that exceptions raised during skin setup and the
        // startup dialogs reach them.
        Application.ThreadException += Application_ThreadException;
        // CatchException sends UI-thread exceptions to Application_ThreadException. This call has
        // to come before any window is created, or WinForms throws.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        // Exceptions on non-UI threads arrive here, and the process still terminates after the
        // handler returns.
        AppDomain.CurrentDomain.UnhandledException += OnUnhandledExceptionNotification;

        try
        {
            // A skin failure is reported, but startup carries on with the default look.
            InitializeSkins();
        }
        catch (Exception ex)
        {
            using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler("Inizializzazione Skin", ex, StringLookup.gx(-129536214)));
            frm.ShowDialog();
        }

        try
        {
            // Anything that escapes RunApplication is reported here, and then Main returns and the
            // process ends.
            RunApplication();
        }
        catch (Exception ex)
        {
            using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler("Avvio programma", ex, StringLookup.gx(-129536108)));
            frm.ShowDialog();
        }
    }

    private static void InitializeSkins()
    {
        // DPI awareness and the visual-style settings must be applied before any window exists;
        // SetCompatibleTextRenderingDefault throws if one has already been created.
        WindowsFormsSettings.SetPerMonitorDpiAware();

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        // Registers the extra DevExpress skins, and EnableFormSkins lets skins paint form borders
        // and title bars.
        BonusSkins.Register();
        SkinManager.EnableFormSkins();
    }

    private static void RunApplication()
    {
        GenuineValidator.Initialize();

        // The same connection string is used for the database check and for the default data layer
        // below.
        string dataSupporterConnectionString = AppSettings.GetConnectionString();

        // ===================================================================================
        // Check presenza connessione ad un database
        // ===================================================================================
        try
        {
            // Only a false result from CheckDatabase stops startup. An exception from it is
            // reported by the inner catch, and startup then continues. The outer catch only
            // receives failures raised while that report is being shown.
            try
            {
                if (!CheckDatabase(dataSupporterConnectionString))
                    return;
            }
            catch (Exception ex)
            {
                using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129536053), ex, StringLookup.gx(-129537994)));
                frm.ShowDialog();
            }
        }
        catch (Exception ex)
        {
            using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler("Avvio programma", ex, StringLookup.gx(-129537951)));
            frm.ShowDialog();
        }

        // With no server name stored, the connection details are copied from nf_getCConnect.
        // Failures there are ignored, and the archive source folder is written either way.
        if (string.IsNullOrWhiteSpace(AppSettings.GetServerName()))
        {
            try
            {
                nf_getCConnect conn = new nf_getCConnect();
                conn.ENT = true;

                AppSettings.SetDatabaseName(conn.dbName);
                AppSettings.SetServerName(conn.DataSourceName);
                AppSettings.SetSqlAuthType(conn.sqlAuthType);
                AppSettings.SetDbUserName(conn.dbUserName);
                AppSettings.SetDbPassword(conn.dbPass);
            }
            catch (Exception)
            {
            }

            // Personal maps to the user's Documents folder, and two further path segments are
            // appended to it.
            AppSettings.SetArchiveSourceFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringLookup.gx(-129537913), StringLookup.gx(-129537806)));
        }

        // With AutoCreateOption.None, XPO will not create or alter tables here, so the schema has
        // to be already in place after CheckDatabase.
        XpoDefault.DataLayer = XpoDefault.GetDataLayer(dataSupporterConnectionString, AutoCreateOption.None);
        XpoDefault.Session = null;

        accessToken = AppSettings.GetAccessToken();
        refreshToken = AppSettings.GetRefreshToken();

        // ===================================================================================
        // Impostazioni iniziali del programma
        // ===================================================================================
        if (string.IsNullOrWhiteSpace(refreshToken))
        {
            // If the user cancels, refreshToken stays blank and startup continues without it.
            SelectDropboxAccount();
        }

        // When the status is not Valid and no activation flag is stored, ActivationForm is shown
        // and its result is ignored. When the flag is stored and the usage count is 0, the form
        // opened with true must return OK or the application exits. All other cases go straight on
        // to MainForm.
        if (GenuineValidator.GetGenuineStatus() != GenuineValidator.LicenseStatus.Valid)
        {
            if (!GenuineValidator.LoadActivationFlag())
            {
                using (ActivationForm frm = new ActivationForm())
                {
                    frm.ShowDialog();
                }
            }
            else if (GenuineValidator.GetUsageCount() == 0u)
            {
                using ActivationForm frm = new ActivationForm(true);
                if (frm.ShowDialog() != DialogResult.OK)
                {
                    Application.Exit();
                    return;
                }
            }
        }

        // Run blocks until MainForm closes. This method does not call SetMainForm, so GetMainForm
        // returns whatever other code has stored.
        Application.Run(new MainForm());
    }

    // ===================================================================================
    // Impostazioni iniziali del programma
    // ===================================================================================
    internal static void SelectDropboxAccount()
    {
        using DropboxLoginForm uFirstLoad = new DropboxLoginForm();
        // Cancelling keeps the stored tokens unchanged.
        if (uFirstLoad.ShowDialog() != DialogResult.OK)
            return;

        // Each token is replaced only when the dialog returns a non-blank value. A login that
        // yields just one token therefore keeps the previous value of the other, both in memory
        // and in settings.
        if (!string.IsNullOrWhiteSpace(uFirstLoad.GetAccessToken()))
        {
            accessToken = uFirstLoad.GetAccessToken();
            AppSettings.SetAccessToken(accessToken);
        }

        if (!string.IsNullOrWhiteSpace(uFirstLoad.GetRefreshToken()))
        {
            refreshToken = uFirstLoad.GetRefreshToken();
            AppSettings.SetRefreshToken(refreshToken);
        }
    }

    /// <summary>
    /// Creates the database on first run or when its file is missing, and otherwise upgrades the
    /// schema when the version grows. Returns false only when creation or the upgrade failed.
    /// </summary>
    private static bool CheckDatabase(string dbConnectionString)
    {
        // The returned value is discarded. The section passed here is the same one
        // GetDefaultSection returns.
        AppSettings2.GetSettings().getValue(StringLookup.gx(-129537835), string.Empty, StringLookup.gx(-129537852));

        // An empty installation GUID marks the first run. The GUID and version are saved only after
        // creation succeeds, so a failed run retries on the next start.
        if (string.IsNullOrWhiteSpace(AppSettings.GetInstallationGuid()))
        {
            try
            {
                CreateDatabase(dbConnectionString);
                AppSettings.SetInstallationGuid(Guid.NewGuid().ToString());
                AppSettings.SetAppVersion(Application.ProductVersion);
            }
            catch (Exception ex)
            {
                using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129537734), ex, StringLookup.gx(-129537760)));
                frm.ShowDialog();
                return false;
            }

            // After a successful first-run creation, the connection details are copied regardless
            // of any stored server name, and failures are ignored.
            try
            {
                nf_getCConnect conn = new nf_getCConnect();
                conn.ENT = true;

                AppSettings.SetServerName(conn.DataSourceName);
                AppSettings.SetDatabaseName(conn.dbName);
                AppSettings.SetSqlAuthType(conn.sqlAuthType);
                AppSettings.SetDbUserName(conn.dbUserName);
                AppSettings.SetDbPassword(conn.dbPass);
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // The installation is known but the data file is missing. After the warning the
            // database is recreated and the version check below is skipped, whether or not
            // creation succeeds.
            if (!File.Exists(AppSettings.GetDatabaseFilePath()))
            {
                XtraMessageBox.Show(StringLookup.gx(-129537694), StringLookup.gx(-129537642), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    CreateDatabase(dbConnectionString);
                    return true;
                }
                catch (Exception ex)
                {
                    using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129537734), ex, StringLookup.gx(-129537760)));
                    frm.ShowDialog();
                    return false;
                }
            }

            // The instance is not kept; only the static members of InstallationIdentity are used
            // afterwards.
            new InstallationIdentity();
            // The upgrade runs only when the generated version is strictly greater than the stored
            // one: stored 2.1 with generated 2.2 upgrades, while equal versions skip it. A
            // malformed string makes Version.Parse throw, and that exception goes to the caller's
            // catch in RunApplication.
            if (Version.Parse(InstallationIdentity.GenerateInstallationId()) > InstallationIdentity.LoadStoredVersion())
            {
                try
                {
                    // DatabaseAndSchema lets XPO add missing tables and columns for the persistent
                    // classes in innerLog's assembly. The data layer and session are disposed as
                    // soon as the update finishes.
                    using (IDataLayer dl = XpoDefault.GetDataLayer(dbConnectionString, AutoCreateOption.DatabaseAndSchema))
                    using (Session uow = new Session(dl))
                    {
                        uow.UpdateSchema(typeof(innerLog).Assembly);
                        uow.CreateObjectTypeRecords();
                    }

                    // The new version is saved only after the schema update succeeds. A failed
                    // save is ignored, so the upgrade is attempted again on the next start.
                    try
                    {
                        InstallationIdentity.SaveNewInstallationId();
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception ex)
                {
                    using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129537734), ex, StringLookup.gx(-129537760)));
                    frm.ShowDialog();
                    return false;
                }
            }
        }

        return true;
    }

    private static void CreateDatabase(string dbConnectionString)
    {
        // CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(AppSettings.GetProductFolder()))
        {
            Directory.CreateDirectory(AppSettings.GetProductFolder());
        }

        if (File.Exists(AppSettings.GetDatabaseFilePath()))
        {
            // Answering No leaves the existing file in place, and execution still goes on to the
            // schema step below.
            if (XtraMessageBox.Show(
                    "Impossibile persistere sul datafile: esiste già!"
                    + Environment.NewLine + "Deve essere sovrascritto?", "Domanda",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                // The file is sent to the Recycle Bin instead of being deleted outright, and only
                // error dialogs are shown during the operation.
                FileSystem.DeleteFile(AppSettings.GetDatabaseFilePath(), UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }
        }

        using (IDataLayer dl = XpoDefault.GetDataLayer(dbConnectionString, AutoCreateOption.DatabaseAndSchema))
        using (Session uow = new Session(dl))
        {
            uow.UpdateSchema(typeof(innerLog).Assembly);

            // Create default tables
            uow.CreateObjectTypeRecords();
        }
    }

    private static void OnUnhandledExceptionNotification(object? sender, UnhandledExceptionEventArgs e)
    {
        try
        {
            // A schema mismatch is reported, then the stored version is reset through
            // InstallationIdentity before the application exits. CheckDatabase compares against
            // that stored version on the next start.
            if (e.ExceptionObject is SchemaCorrectionNeededException)
            {
                using (ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129537443), (Exception)e.ExceptionObject,
                           StringLookup.gx(-129537356) + Environment.NewLine + StringLookup.gx(-129537282))))
                {
                    frm.ShowDialog();
                }

                InstallationIdentity.ResetStoredVersion();
                Application.Exit();
                return;
            }

            // If ExceptionObject is not an Exception, this cast throws and control falls to the
            // catch below.
            using (ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129537334), (Exception)e.ExceptionObject)))
            {
                frm.ShowDialog();
            }
        }
        catch (Exception ex)
        {
            // When the report form itself fails, a plain message box shows the original object and
            // the reporting error, and the finally block exits whatever the box returns.
            try
            {
                XtraMessageBox.Show(string.Format("Errore non identificato: {0}" + Environment.NewLine + "{1}", e.ExceptionObject, ex.Message),
                    StringLookup.gx(-129537334),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                Application.Exit();
            }
        }
    }

    private static void Application_ThreadException(object? sender, ThreadExceptionEventArgs e)
    {
        string text = string.Empty;
        // Every UI-thread exception ends the application, either after the report form closes or
        // after the fallback box if the form cannot be shown.
        try
        {
            using ErrorReportForm frm = new ErrorReportForm(new clsErrorHandler(StringLookup.gx(-129537334), e.Exception));
            frm.ShowDialog();
        }
        catch
        {
            try
            {
                // The AbortRetryIgnore answer is not read, because the finally block exits
                // regardless.
                XtraMessageBox.Show(StringLookup.gx(-129537196), StringLookup.gx(-129537135), MessageBoxButtons.AbortRetryIgnore,
                    MessageBoxIcon.Hand);
            }
            finally
            {
                Application.Exit();
            }
        }

        if (string.IsNullOrWhiteSpace(text))
        {
            Application.Exit();
        }
    }

    internal static string GetDropboxAppKey()
    {
        return StringLookup.gx(-129537036);
    }

    internal static string GetDropboxAppSecret()
    {
        return StringLookup.gx(-129537054);
    }

    // ==================================================================================
    // Gestione della sessione dell'applicazione
    // ==================================================================================
    public static MainForm? GetMainForm()
    {
        return mainForm;
    }

    public static void SetMainForm(MainForm value)
    {
        // These setters only replace the in-memory fields. SelectDropboxAccount is the path that
        // also writes the tokens to AppSettings.
        mainForm = value;
    }

    public static string? GetAccessToken()
    {
        return accessToken;
    }

    public static void SetAccessToken(string? value)
    {
        accessToken = value;
    }

    public static string? GetRefreshToken()
    {
        return refreshToken;
    }

    public static void SetRefreshToken(string? value)
    {
        refreshToken = value;
    }
}
