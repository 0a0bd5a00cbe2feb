/*
 * Turns a string into Base64 TripleDES ciphertext and back with one static key. Encrypt and
 * Decrypt derive that key the same way, so a value decrypts only when both calls pass the same
 * useHashing flag. Application.LogIn stores Encrypt(username|password, true) as its login token.
 */
using System.Security.Cryptography;
using System.Text;

namespace Zenvovex.mceIXNELIX.Application
{
    /// <summary>
    /// Encode Helper
    /// </summary>
    public class EncodeHelper
    {
        /// <summary>
        /// Hash key
        /// </summary>
        private static string key = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Encrypt string
        /// </summary>
        /// <param name="toEncrypt">String to encrypt</param>
        /// <param name="useHashing">Use local key</param>
        /// <returns>Resulting string</returns>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

            // With hashing, the 16-byte MD5 digest of the key's UTF-8 bytes becomes a two-key
            // TripleDES key. Without it, the raw bytes must already be 16 or 24 bytes long, or
            // setting Key throws.
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = Encoding.UTF8.GetBytes(key);
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB uses no IV, so the same input always gives the same output. PKCS7 pads to 8-byte
            // blocks: for example, 3 input bytes become 8 cipher bytes and a 12-character Base64
            // string.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0,
            toEncryptArray.Length);
            tdes.Clear();

            return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }


        /// <summary>
        /// Decrypt String
        /// </summary>
        /// <param name="cipherString">String to decrypt</param>
        /// <param name="useHashing">Use Hashing</param>
        /// <returns>Decrypted string</returns>
        public static string Decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toDecryptArray = System.Convert.FromBase64String(cipherString);

            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            // A wrong key or flag usually fails the padding check here and throws
            // CryptographicException; bad Base64 has already thrown FormatException above.
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0,
                                 toDecryptArray.Length);
            tdes.Clear();
            return Encoding.UTF8.GetString(resultArray);
        }
    }
}
