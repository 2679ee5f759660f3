/*
 * Exception whose only message is a lookup-table string.
 */
namespace nfbka {
    public sealed class EncryptionException : LicenseException2 {
        public EncryptionException() : base( StringLookup.GetString( -129535633 ) ) {
        }
    }
}
