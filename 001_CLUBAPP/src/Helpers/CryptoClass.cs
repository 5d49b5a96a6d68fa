using System.Security.Cryptography;
using System.Text;

namespace CLUBAPP.Helpers
{
    /// <summary>
    /// Encrypts the values that the app puts into the payment web pages' addresses.
    /// </summary>
    public class CryptoClass
    {
        /// <summary>
        /// AES (CBC, PKCS7) of the UTF-8 text, as Base64; the key is the SHA-256 of key and the
        /// initialisation vector the MD5 of iv.
        /// </summary>
        public string encrypt(string text, string key, string iv)
        {
            using Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), MD5.HashData(Encoding.UTF8.GetBytes(iv))));
        }
    }
}
