public sealed class LicenseGate { public LicenseGate(string a, string b) {} }
