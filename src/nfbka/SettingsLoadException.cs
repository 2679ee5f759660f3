/*
 * Exception with a single fixed message from the lookup table.
 */
namespace nfbka {
    public sealed class SettingsLoadException : LicenseException2 {
        public SettingsLoadException() : base( StringLookup.GetString( -129534113 ) ) {
        }
    }
}
