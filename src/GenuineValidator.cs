/*
 * Wraps one license library object, cConnect, that is created lazily: every method that touches it
 * directly first calls Initialize when it is still null. Initialize loads the embedded library
 * assembly, writes the native module into the temp cache folder and builds a LicenseGate over that
 * path. Status queries go through CheckGenuine. GetGenuineStatus folds the result and a
 * server-date expiry check into a LicenseStatus, while ShowStatusMessage and HasFeatureChanges
 * turn it into a dialog or a flag. The usage counter is read only after ApplyKey has been fed the
 * key saved by SaveStoredKey.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using synoTro;

/// <summary>
/// Class for managing cConnectLib.dll and the license state of the application.
/// </summary>
internal sealed class GenuineValidator
{
    /// <summary>
    /// GetGenuineStatus yields only Invalid, CheckRequired or Valid. HasValidLicense counts Valid
    /// and Registered as licensed and CheckRequired as not.
    /// </summary>
    internal enum LicenseStatus
    {
        Invalid = 0,
        CheckRequired = 1,
        Valid = 2,
        Registered = 3
    }

    /// <summary>
    /// Used both when the native module is written to the cache folder and when GetModulePath
    /// rebuilds its path, so the two stay in step.
    /// </summary>
    private static string cConnectLibDllName = "cConnectLib.dll";
    /// <summary>
    /// Null until Initialize finishes; it is assigned as the last step there, so a failed
    /// Initialize leaves it null and the next call tries again.
    /// </summary>
    private static LicenseGate cConnect = null;
    /// <summary>
    /// Shared by ApplyKey and GetUsageCount, so the counter is read under the same feature code the
    /// key was written to.
    /// </summary>
    private static FeatureCode CConnectConfiguration = FeatureCode.UsageClock;

    internal static bool ActivateLicense(string pLicenseName)
    {
        if (cConnect == null)
        {
            // istance the object first...
            Initialize();
        }

        // reload the license configuration...
        try
        {
            // Reload errors are swallowed, and activation goes on to LoadLicense either way.
            cConnect.ReloadLicense(false);
        }
        catch (Exception)
        {
        }

        // A false result returns before the configuration password is touched.
        if (!cConnect.LoadLicense(pLicenseName, FeatureCode.Undefined_1))
        {
            return false;
        }

        // Set the password to none
        cConnect.SetConfigurationPassword(null);

        return true;
    }

    /// <summary>
    /// Imposta il valore per settare e controllare il contatore.
    /// </summary>
    /// <param name="pInput">{@link String} valore impostato per il controllo del tempo di utilizzo della applicazone. </param>
    internal static void ApplyKey(string pInput)
    {
        if (cConnect == null)
        {
            Initialize();
        }
        try
        {
            // Every exception, including ExceptionDialog, reaches the caller; GetUsageCount relies
            // on this to map ExceptionDialog to a zero count.
            cConnect.SetExternalData(CConnectConfiguration, pInput);
        }
        catch (ExceptionDialog)
        {
            throw;
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Load CConnectLib.dll into memory from Assembly resources.
    /// </summary>
    public static void LoadGenuineAssembly()
    {
        string resource = @"cConnectLib.cConnectLib.dll";
        string file = "cConnectLib.dll";

        if (AppSettings2.Is64BitProcess())
        {
            resource = @"cConnectLib.cConnectLib_X86.dll";
        }
        // If loading in memory fails, the loader writes the bytes to cConnectLib.dll in the cache
        // folder. That is the same path ExtractNativeModule writes next, and WriteModuleFile
        // rewrites it only if its SHA-1 differs.
        AssemblyLoader.LoadEmbeddedAssembly(resource, file);
    }

    /// <summary>
    /// Carica la libreria e prepara l'oggetto di gestione della licenza.
    /// </summary>
    public static void Initialize()
    {
        // An exception from either step propagates and leaves cConnect null.
        LoadGenuineAssembly();
        ExtractNativeModule();
    }

    private static void ExtractNativeModule()
    {
        string moduleFile = cConnectLibDllName;
        // A missing resource throws from ReadResourceBytes before anything is written to disk.
        byte[] moduleBytes = ReadResourceBytes(StringLookup.Get(-129541703));
        string modulePath = WriteModuleFile(moduleFile, moduleBytes);
        cConnect = new LicenseGate("cConnectLib", modulePath);
    }

    private static byte[] ReadResourceBytes(string pResourceName)
    {
        byte[] resourceBytes = null;
        using (Stream stmResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(pResourceName))
        {
            if (stmResource == null)
            {
                // The message is the resource name followed by a looked-up suffix.
                throw new Exception(pResourceName + StringLookup.Get(-129541637));
            }
            resourceBytes = new byte[(int)stmResource.Length];
            stmResource.Read(resourceBytes, 0, (int)stmResource.Length);
        }
        return resourceBytes;
    }

    /// <summary>
    /// Writes pBytes only when the target file is missing or its SHA-1 hex digest differs, and
    /// returns the full path either way. Example: an existing file with identical bytes gives equal
    /// hashes, so sameContent is true and the file is left untouched.
    /// </summary>
    private static string WriteModuleFile(string pFileName, byte[] pBytes)
    {
        bool sameContent = false;
        string filePath = string.Empty;
        using (SHA1CryptoServiceProvider shaMgr = new SHA1CryptoServiceProvider())
        {
            string origHash = BitConverter.ToString(shaMgr.ComputeHash(pBytes)).Replace("-", string.Empty);
            filePath = Path.Combine(AssemblyLoader.GetCacheFolder(), pFileName);
            if (File.Exists(filePath))
            {
                // A read failure here is not caught and propagates out of Initialize.
                byte[] currBytes = File.ReadAllBytes(filePath);
                string currHash = BitConverter.ToString(shaMgr.ComputeHash(currBytes)).Replace("-", string.Empty);
                if (origHash == currHash)
                {
                    sameContent = true;
                }
                else
                {
                    sameContent = false;
                }
            }
            else
            {
                sameContent = false;
            }
        }
        if (!sameContent)
        {
            File.WriteAllBytes(filePath, pBytes);
        }
        return filePath;
    }

    internal static bool HasValidLicense()
    {
        LicenseStatus status = GetGenuineStatus();
        // The | operators evaluate both comparisons. The && calls GetUsageCount, with its ApplyKey
        // side effect, only when the status is neither Valid nor Registered.
        if (!(status == LicenseStatus.Valid | status == LicenseStatus.Registered) && GetUsageCount() < 0u)
        {
            return false;
        }
        return status == LicenseStatus.Valid | status == LicenseStatus.Registered;
    }

    internal static uint GetUsageCount()
    {
        if (cConnect == null)
        {
            Initialize();
        }
        try
        {
            // Pushes the key saved by SaveStoredKey into the library before the counter is read.
            ApplyKey(LoadStoredKey());
        }
        catch (ExceptionDialog)
        {
            // Only ExceptionDialog is turned into a zero count; other exceptions propagate.
            return 0u;
        }
        return cConnect.GetUsageCounter(CConnectConfiguration);
    }

    internal static LicenseStatus GetGenuineStatus()
    {
        GenuineState state = GenuineState.NotGenuine;
        if (cConnect == null)
        {
            Initialize();
        }
        try
        {
            // Any exception from the check returns Invalid without consulting the server date.
            state = cConnect.CheckGenuine(60u, 14u, true, false);
        }
        catch
        {
            state = GenuineState.NotGenuine;
            return LicenseStatus.Invalid;
        }
        // InternetError counts as acceptable, so an unreachable server alone does not make the
        // status Invalid.
        if (IsAcceptableState(state))
        {
            // IsCheckRequired runs outside the try, so a date parse failure there propagates
            // instead of giving Invalid.
            if (!IsCheckRequired())
            {
                return LicenseStatus.Valid;
            }
            return LicenseStatus.CheckRequired;
        }
        return LicenseStatus.Invalid;
    }

    internal static void ShowStatusMessage()
    {
        try
        {
            if (cConnect == null)
            {
                Initialize();
            }
            // Calls the parameterless CheckGenuine overload. InternetError, GenuineFeaturesChanged
            // and Genuine each show a message box with its own text and icon.
            GenuineState state = cConnect.CheckGenuine();
            string message = string.Empty;
            string caption = string.Empty;
            if (state == GenuineState.InternetError)
            {
                message = StringLookup.Get(-129541677);
                caption = StringLookup.Get(-129541553);
                XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (state == GenuineState.GenuineFeaturesChanged)
            {
                message = StringLookup.Get(-129541453);
                caption = StringLookup.Get(-129541397);
                XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (state == GenuineState.Genuine)
            {
                message = StringLookup.Get(-129541422);
                caption = StringLookup.Get(-129541264);
                XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (state == GenuineState.NotGenuineInVM)
            {
                message = StringLookup.Get(-129541289);
                caption = StringLookup.Get(-129541167);
            }
            else
            {
                // Any state not matched above opens the error report form, with the state
                // formatted into the log text.
                message = StringLookup.Get(-129547216);
                caption = string.Format(StringLookup.Get(-129547181), state);
                using (ErrorReportForm errorForm = new ErrorReportForm(new clsErrorHandler(StringLookup.Get(-129547091), null, message) { Log = caption }))
                {
                    errorForm.ShowDialog();
                }
            }
        }
        catch (Exception)
        {
            // Any failure, including one in Initialize, ends in a report form whose message has
            // Environment.NewLine formatted in.
            string errorMessage = string.Format(StringLookup.Get(-129547131), Environment.NewLine);
            using (ErrorReportForm errorForm = new ErrorReportForm(new clsErrorHandler(StringLookup.Get(-129547091), null, errorMessage)))
            {
                errorForm.ShowDialog();
            }
        }
    }

    internal static bool HasFeatureChanges()
    {
        try
        {
            if (cConnect == null)
            {
                Initialize();
            }
            // True only for GenuineFeaturesChanged; every other state, and any exception including
            // one from Initialize, gives false.
            GenuineState state = cConnect.CheckGenuine();
            if (state == GenuineState.InternetError)
            {
                return false;
            }
            if (state == GenuineState.GenuineFeaturesChanged)
            {
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    internal static bool IsAcceptableState(GenuineState pState)
    {
        try
        {
            // NotGenuine and NotGenuineInVM are the only states rejected.
            return pState == GenuineState.Genuine || pState == GenuineState.GenuineFeaturesChanged || pState == GenuineState.InternetError;
        }
        catch
        {
            return false;
        }
    }

    public static string GetModuleName()
    {
        return "cConnectLib";
    }

    public static string GetProductCode()
    {
        return StringLookup.Get(-129546905);
    }

    /// <summary>
    /// Ritorna il percorso + nome del file cConnectLib.dll.
    /// </summary>
    /// <returns>{@link string} del percorso e nome file di cConnectLib.</returns>
    public static string GetModulePath()
    {
        // GetCacheFolder creates the folder if it does not exist yet.
        return Path.Combine(AssemblyLoader.GetCacheFolder(), cConnectLibDllName);
    }

    internal static DateTime GetServerDate()
    {
        if (cConnect == null)
        {
            Initialize();
        }
        // DateTime.Parse uses the current culture and throws on text it cannot parse;
        // IsCheckRequired and GetGenuineStatus pass that exception on.
        return DateTime.Parse(cConnect.GetLicenseValue(StringLookup.Get(-129546920)));
    }

    internal static string GetServerDateText()
    {
        if (cConnect == null)
        {
            Initialize();
        }
        return cConnect.GetLicenseValue(StringLookup.Get(-129546933));
    }

    internal static string GetServerDateString()
    {
        // Reformats the parsed date with a looked-up format string, producing the text that
        // IsDateValid receives.
        return GetServerDate().ToString(StringLookup.Get(-129546819));
    }

    internal static bool IsCheckRequired()
    {
        if (cConnect == null)
        {
            Initialize();
        }
        // A date that fails the expiration check turns an otherwise acceptable state into
        // CheckRequired in GetGenuineStatus.
        return !cConnect.IsDateValid(GetServerDateString(), CheckFlags.Expiration);
    }

    /// <summary>
    /// Ritorna l'identificativo hardware della macchina.
    /// </summary>
    /// <returns>{@link string} dell'identificativo, vuota in caso di errore.</returns>
    internal static string GetHardwareId()
    {
        try
        {
            if (cConnect == null)
            {
                Initialize();
            }
            // Any failure, including one in Initialize, yields an empty string instead of an
            // exception.
            return cConnect.GetHardwareId();
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Controlla che la licenza possa essere ricaricata.
    /// </summary>
    /// <returns></returns>
    internal static bool TestConnection()
    {
        if (cConnect == null)
        {
            Initialize();
        }

        try
        {
            // Returns true when the reload succeeds; any exception is rethrown unchanged, so
            // callers detect failure only by catching it.
            cConnect.ReloadLicense(false);
            return true;
        }
        catch
        {
            throw;
        }
    }

    public static bool LoadActivationFlag()
    {
        // Read with false passed as the default, from the same looked-up section that holds the
        // stored key.
        return AppSettings2.GetSettings().getValue("Enabled", false, StringLookup.Get(-129537852));
    }

    public static void SaveActivationFlag(bool pBool)
    {
        // The flag is written as text through bool.ToString.
        AppSettings2.GetSettings().setValue("Enabled", pBool.ToString(), StringLookup.Get(-129537852));
    }

    public static string LoadStoredKey()
    {
        // GetUsageCount reads this value and hands it to ApplyKey.
        return AppSettings2.GetSettings().getValue("ProtectedClock", string.Empty, StringLookup.Get(-129537852));
    }

    public static void SaveStoredKey(string pProtectedClock)
    {
        AppSettings2.GetSettings().setValue("ProtectedClock", pProtectedClock, StringLookup.Get(-129537852));
    }
}
