/// <summary>
/// Derives from LicenseException2, passing one fixed StringLookup value to the base constructor.
/// </summary>
public sealed class ConfigurationPage : LicenseException2
{
    public ConfigurationPage()
        : base(StringLookup.gx(-129542908))
    {
    }

}
