using Microsoft.Win32;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using synoTro;

/// <summary>
/// Classe per la gestione dell'esecuzione dello script di avvio del Registry di
/// Windows
/// </summary>
internal sealed class StartupRegistry
{
    // The path to the key where Windows looks for startup applications...
    //
    /// <summary>
    /// Variabile di classe del percorso per gli script in esecuzione nello startup del Registro di
    /// Windows
    /// </summary>
    const String _RUN_CURRENT_USER = @"Software\Microsoft\Windows\CurrentVersion\Run";

    /// <summary>
    /// Controllo dell'adempimento dei valori di Registry dello startup per le applicazioni
    /// </summary>
    /// <returns>{@link bool} il valore di stato di adempimento</returns>
    internal static bool IsRegisteredForStartup()
    {
        //Get the application startup location in the registry, full path to the exe...
        //
        using (RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(_RUN_CURRENT_USER, false))
        {
            // verify the value is present or not...
            //
            if (rkApp.GetValue(Application.ProductName) == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Set boolean value to the registry whether to run this application at windows startup or not
    /// </summary>
    /// <param name="state"></param>
    internal static void SetStartupRegistration(bool state)
    {
        //Register this application to start automatically at Windows startup
        //
        if (state)
        {
            try
            {
                // The Run key under HKEY_CURRENT_USER applies to the current user only and needs
                // no administrator rights.
                using (RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(_RUN_CURRENT_USER, true))
                {
                    // The value name is the product name and the data is the current executable
                    // path. If the program moves, the stored path stays old until this runs again.
                    rkApp.SetValue(Application.ProductName, Application.ExecutablePath);
                    rkApp.Close();
                }
            }
            catch (Exception ex)
            {
                (new clsErrorHandler("Registry Access", ex,
                    "Si è verificato un problema durante accesso a Registry.")).handleError(true);
            }
        }
        //remove from running at startup registry...
        //
        else
        {
            try
            {
                using (RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(_RUN_CURRENT_USER, true))
                {
                    // With false, DeleteValue does not throw when the value is absent, so
                    // disabling twice is harmless.
                    rkApp.DeleteValue(Application.ProductName, false);
                }
            }
            catch (Exception)
            {
                // Failures while disabling show a message box instead of going through
                // clsErrorHandler.
                XtraMessageBox.Show("Non è possibile trovare il sistema.", "Registry Access",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
