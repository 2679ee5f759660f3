/// <summary>
/// Exception derived from LicenseException2 whose base message is a fixed concatenated string.
/// </summary>
public sealed class ConfigurationException: LicenseException2
{
    public ConfigurationException()
        : base(string.Empty + "C'è qualcosa che non va" + "eCode" + "_1.0.2") { }
}
