/*
 * Exception that always uses one message looked up by number.
 */
namespace nfbka {
    public sealed class ServiceException : LicenseException2 {
        public ServiceException() : base( StringLookup.GetString( -129539221 ) ) {
        }
    }
}
