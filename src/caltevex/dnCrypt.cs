/*
 * Wraps one Aes instance with the .NET defaults, CBC and PKCS7 padding, using the key and iv
 * fields the caller sets. Text goes in as UTF-8 and the cipher comes out as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Caltevex.com.Sicurezza
{
    public enum eALGORITMO
    {
        AES
    }

    /// <summary>
    /// Cifratura AES con la chiave e l'IV dati: testo in chiaro in Base64 e ritorno.
    /// </summary>
    public sealed class dnCrypt : IDisposable
    {
        private readonly Aes aes = Aes.Create();
        public byte[] key;
        public byte[] iv;

        public dnCrypt(eALGORITMO algoritmo)
        {
        }

        public dnCrypt(byte[] iv, byte[] key, eALGORITMO algoritmo)
        {
            this.iv = iv;
            this.key = key;
        }

        public byte[] generateIV()
        {
            // The new IV is returned but not stored in iv, so the caller must set it before
            // encrypting.
            aes.GenerateIV();
            return aes.IV;
        }

        public string Codifica(string testo)
        {
            byte[] dati = Encoding.UTF8.GetBytes(testo);
            using (ICryptoTransform cifra = aes.CreateEncryptor(key, iv))
            {
                // Padding rounds up to 16-byte blocks: 5 bytes of text become 16, which is 24
                // Base64 characters.
                return Convert.ToBase64String(cifra.TransformFinalBlock(dati, 0, dati.Length));
            }
        }

        public string decodifica(string testo)
        {
            byte[] dati = Convert.FromBase64String(testo);
            using (ICryptoTransform cifra = aes.CreateDecryptor(key, iv))
            {
                return Encoding.UTF8.GetString(cifra.TransformFinalBlock(dati, 0, dati.Length));
            }
        }

        public void Dispose()
        {
            aes.Dispose();
        }
    }
}
