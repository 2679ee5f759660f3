/*
 * Exception raised with a single message from the lookup table.
 */
namespace nfbka {
    public sealed class ConnectionException : LicenseException2 {
        public ConnectionException() : base( StringLookup.GetString( -129543745 ) ) {
        }
    }
}
