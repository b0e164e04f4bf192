using System;
using System.Security.Cryptography;
using System.Text;

namespace ValidazioneDichRespInvCiv
{
    /// <summary>
    /// Encrypts a short text with an RSA public key, for the header of a package.
    /// </summary>
    public static class AsymmetricEncryption
    {
        /// <summary>
        /// Encrypts the UTF-8 bytes of text with the RSA public key given in XML form
        /// (RSAKeyValue) and returns them as Base64. With a 1024-bit key the result is 172
        /// characters long.
        /// </summary>
        public static string EncryptText(string text, int keySize, string publicKeyXml)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(keySize))
            {
                rsa.FromXmlString(publicKeyXml);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
            }
        }
    }
}
