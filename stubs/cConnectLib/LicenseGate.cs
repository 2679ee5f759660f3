// Stand-in for cConnectLib's LicenseGate, the client of a licence server that is not here:
// it refuses every check, key and value, throwing the program's own licence exceptions.
public enum FeatureCode { UsageClock, Undefined_1 }

public enum CheckFlags { Expiration }

public sealed class LicenseGate
{
    public LicenseGate(string pName, string pModulePath) { }

    public GenuineState CheckGenuine() => GenuineState.NotGenuine;

    public GenuineState CheckGenuine(uint pDays, uint pGraceDays, bool pOnline, bool pInVm) => GenuineState.NotGenuine;

    public int getAllNfMigrationStepDone(int pDays, int pGraceDays, bool pOnline, bool pInVm) => (int)CheckGenuine();

    public bool LoadLicense(string pKey, FeatureCode pFeature) => false;

    public void ReloadLicense(bool pOnline) => throw new ConnectionException3();

    public string GetLicenseValue(string pName) => throw new ConnectionException3();

    public void SetConfigurationPassword(string pPassword) { }

    public void SetExternalData(FeatureCode pFeature, string pValue) => throw new ExceptionDialog();

    public uint GetUsageCounter(FeatureCode pFeature) => 0u;

    public bool IsDateValid(string pDate, CheckFlags pFlags) => false;

    public string GetHardwareId() => throw new ModuleLoadException();
}
