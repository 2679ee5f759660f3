/*
 * Exception carrying a fixed message taken from the string lookup table.
 */
namespace nfbka {
    public sealed class ArchiveException : LicenseException2 {
        public ArchiveException() : base( StringLookup.GetString( -129536774 ) ) {
        }
    }
}
