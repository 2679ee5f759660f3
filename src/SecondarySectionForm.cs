/// <summary>
/// Subclass that only passes "SECONDARYSECTION" to its base constructor.
/// </summary>
public sealed class SecondarySectionForm : LicenseException2
{

    #region Public methods

    public SecondarySectionForm()
        : base("SECONDARYSECTION")
    {
    }

    #endregion

}
