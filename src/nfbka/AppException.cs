/*
 * Exception whose default message comes from the string lookup table, with an overload for a
 * caller-supplied message.
 */
namespace nfbka {
    public class AppException : LicenseException2 {
        public AppException() : base( StringLookup.GetString( -129532741 ) ) {
        }

        public AppException( string message ) : base( message ) {
        }
    }
}
