/// <summary>
/// A LicenseException2 made with the fixed text "SECONDARYOPTION" and nothing more.
/// </summary>
public sealed class SecondaryOptionPage : LicenseException2
{
    public SecondaryOptionPage() : base("SECONDARYOPTION") { }
}
