/*
 * AES helpers built on an external crypt type, with two schemes. EncryptWithRandomKey picks one of
 * several numbered keys from the lookup table and a fresh IV, packing key number, IV and
 * ciphertext into one string. DecryptWithRandomKey splits that string on '|' and reads the key
 * number and IV back. EncryptValue and DecryptValue use one fixed key and IV from the lookup table
 * and map blank input to an empty string.
 */
using System;
using Caltevex.com.Sicurezza;

namespace nfbka {
    sealed class CryptoHelper {
        public CryptoHelper() {
        }

        public static string EncryptWithRandomKey( string plainText ) {
            using dnCrypt crypt = new dnCrypt( eALGORITMO.AES );
            byte[] iv = crypt.generateIV();
            // The upper bound is exclusive, so the key number is 1 to 9.
            int keyNumber = new Random().Next( 1, 10 );
            crypt.key = Convert.FromBase64String( GetKeyBase64( keyNumber ) );
            crypt.iv = iv;
            string encoded = crypt.Codifica( plainText );
            // The result must match what DecryptWithRandomKey parses: first part a two-digit key
            // number followed by the Base64 IV, then '|' and the ciphertext.
            return string.Format( StringLookup.GetString( -129541074 ), keyNumber, Convert.ToBase64String( iv ),
                encoded );
        }

        public static string DecryptWithRandomKey( string encryptedText ) {
            // Only the exact empty string short-circuits; any other input must split into exactly
            // two parts or an exception is thrown.
            if ( encryptedText == string.Empty ) {
                return string.Empty;
            }

            string[] parts = encryptedText.Split( new char[] { '|' } );
            if ( System.Linq.Enumerable.Count( parts ) != 2 ) {
                throw new Exception( StringLookup.GetString( -129541094 ) );
            }

            try {
                // The first two characters give the key number, e.g. "03…" selects key 3; the rest
                // of the part is the Base64 IV.
                int aesKeyNumber = int.Parse( parts[ 0 ].Substring( 0, 2 ) );
                using dnCrypt dnCrypt = new dnCrypt( Convert.FromBase64String( parts[ 0 ].Substring( 2 ) ),
                    Convert.FromBase64String( GetKeyBase64( aesKeyNumber ) ), eALGORITMO.AES );
                return dnCrypt.decodifica( parts[ 1 ] );
            }
            catch ( Exception ) {
                throw;
            }
        }

        internal static string GetKeyBase64( int index ) {
            // The non-short-circuit | still evaluates both bounds; anything below 1 or above 10 is
            // rejected.
            if ( index < 1 | index > 10 ) {
                throw new IndexOutOfRangeException();
            }

            return new string[] {
            StringLookup.GetString( -129540996 ),
            StringLookup.GetString( -129541047 ),
            StringLookup.GetString( -129540966 ),
            StringLookup.GetString( -129540889 ),
            StringLookup.GetString( -129540816 ),
            StringLookup.GetString( -129540739 ),
            StringLookup.GetString( -129540786 ),
            StringLookup.GetString( -129540709 ),
            StringLookup.GetString( -129540636 ),
            StringLookup.GetString( -129540559 )
        } [ index ];
        }

        /// <summary>
        /// The same key and IV are used every time, so equal inputs give equal ciphertext; blank or
        /// whitespace input yields an empty string.
        /// </summary>
        internal static string EncryptValue( string value ) {
            if ( string.IsNullOrWhiteSpace( value ) ) {
                return string.Empty;
            }

            try {
                using ( dnCrypt dnCrypt = new dnCrypt( eALGORITMO.AES ) ) {
                    dnCrypt.key = Convert.FromBase64String( StringLookup.GetString( -129540606 ) );
                    dnCrypt.iv = Convert.FromBase64String( StringLookup.GetString( -129540529 ) );
                    return dnCrypt.Codifica( value );
                }
            }
            catch ( Exception ) {
                throw;
            }
        }

        /// <summary>
        /// Reverses EncryptValue with the same fixed key and IV; blank or whitespace input yields
        /// an empty string.
        /// </summary>
        internal static string DecryptValue( string value ) {
            if ( string.IsNullOrWhiteSpace( value ) ) {
                return string.Empty;
            }

            try {
                using ( dnCrypt dnCrypt = new dnCrypt( eALGORITMO.AES ) ) {
                    dnCrypt.key = Convert.FromBase64String( StringLookup.GetString( -129540606 ) );
                    dnCrypt.iv = Convert.FromBase64String( StringLookup.GetString( -129540529 ) );
                    return dnCrypt.decodifica( value );
                }
            }
            catch ( Exception ) {
                throw;
            }
        }
    }
}
