/*
 * AppException subtype constructed with a fixed lookup-table message.
 */
namespace nfbka {
    public sealed class LicenseException : AppException {
        public LicenseException() : base( StringLookup.GetString( -129532566 ) ) {
        }
    }
}
