using System;

/// <summary>
/// Gestisce l'identificativo di installazione e la versione memorizzati nelle impostazioni del programma.
/// </summary>
internal sealed class InstallationIdentity
{
    /// <summary>
    /// Variabile di istanza che tiene il valore dell'identificativo memorizzato.
    /// </summary>
    private string strApplicationRegistrySubKeyName;

    /// <summary>
    /// <para>
    /// Costruttore della classe. Inizializza la variabile d'istanza {@link #strApplicationRegistrySubKeyName}.
    /// </para>
    /// <para>Riceve il valore dalle impostazioni del programma e, se vuoto, ne genera uno nuovo
    /// e lo memorizza nelle impostazioni.</para>
    /// </summary>
    internal InstallationIdentity()
    {
        caltevex.com.DNSettings tmpSettings = AppSettings2.GetSettings();
        strApplicationRegistrySubKeyName = tmpSettings.getValue("ApplicationRegistrySubKeyName", string.Empty, AppSettings2.GetDefaultSection());
        // A missing, empty or whitespace value is replaced by the current version string and
        // saved, so later runs find it set.
        if (string.IsNullOrWhiteSpace(strApplicationRegistrySubKeyName))
        {
            strApplicationRegistrySubKeyName = GenerateInstallationId();
            tmpSettings.setValue("ApplicationRegistrySubKeyName", strApplicationRegistrySubKeyName, AppSettings2.GetDefaultSection());
        }
    }

    internal static string GenerateInstallationId()
    {
        return AppSettings2.GetVersion().ToString();
    }

    /// <summary>
    /// <para>
    /// Metodo che restituisce la versione del programma.
    /// </para>
    /// </summary>
    /// <returns>La versione attualmente in uso. {@link string}.</returns>
    internal static string GetShortVersion()
    {
        return AppSettings2.GetVersion().ToString(3);
    }

    /// <summary>
    /// <para>
    /// Metodo per memorizzare nelle impostazioni un nuovo identificativo generato dalla versione corrente.
    /// </para>
    /// </summary>
    internal static void SaveNewInstallationId()
    {
        AppSettings2.GetSettings().setValue("ApplicationRegistrySubKeyName", GenerateInstallationId(), AppSettings2.GetDefaultSection());
    }

    /// <summary>
    /// <para>
    /// Metodo che reimposta il valore memorizzato chiamando {@link #SaveStoredVersion(string)}
    /// con {@code "ResetVersioneRegistry"}.
    /// </para>
    /// </summary>
    internal static void ResetStoredVersion()
    {
        // Writes a text that is not a version, so LoadStoredVersion throws until a version is
        // saved again.
        SaveStoredVersion("ResetVersioneRegistry");
    }

    /// <summary>
    /// <para>
    /// Metodo che imposta il valore della versione all'interno delle impostazioni.
    /// </para>
    /// </summary>
    /// <param name="pValue">Valore della versione corrente. {@link string}.</param>
    internal static void SaveStoredVersion(string pValue)
    {
        AppSettings2.GetSettings().setValue("ApplicationRegistrySubKeyName", pValue, AppSettings2.GetDefaultSection());
    }

    /// <summary>
    /// <para>
    /// Metodo per ottenere il valore della versione in uso del programma.
    /// </para>
    /// </summary>
    /// <returns>{@link Version} che identifica il valore della versione.</returns>
    internal Version GetCurrentVersion()
    {
        return AppSettings2.GetVersion();
    }

    /// <summary>
    /// <para>
    /// Metodo che ottiene la versione memorizzata nelle impostazioni.
    /// </para>
    /// </summary>
    /// <returns>La versione memorizzata. {@link Version}.</returns>
    internal static Version LoadStoredVersion()
    {
        // Version.Parse throws on an empty value or one that is not a version string.
        return Version.Parse(AppSettings2.GetSettings().getValue("ApplicationRegistrySubKeyName", string.Empty, AppSettings2.GetDefaultSection()));
    }

    /// <summary>
    /// <para>
    /// Imposta la versione nelle impostazioni.
    /// </para>
    /// </summary>
    /// <param name="pValue">Valore che identifica la versione del programma. {@link Version}.</param>
    internal static void SaveVersion(Version pValue)
    {
        // Version.ToString writes only the defined components, so a two-part version gives "1.2".
        AppSettings2.GetSettings().setValue("ApplicationRegistrySubKeyName", pValue.ToString(), AppSettings2.GetDefaultSection());
    }
}
