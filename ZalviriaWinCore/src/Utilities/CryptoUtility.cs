/*
 * Turns strings into Base64 text and back in three ways: plain UTF-8 Base64 encoding, TripleDES
 * keyed by the MD5 hash of a key string, and Rijndael in CBC mode keyed from a passphrase through
 * PasswordDeriveBytes. Each method returns an empty string for null or empty input. Any failure is
 * wrapped in EncryptionException or DecryptionException, built from the caught exception's message
 * and its InnerException rather than the exception itself. Output from one method can only be read
 * back by its counterpart with the same parameters.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Crypto utility module.
    /// </summary>
    public static class CryptoUtility
    {
        /// <summary>
        /// Encodes a plain text.
        /// </summary>
        public static string Encode(string plainText)
        {
            string result = string.Empty;

            try
            {
                // Encode is reversible encoding, not encryption: "hi" gives UTF-8 bytes 0x68 0x69
                // and the Base64 text "aGk=", which Decode turns back with no key.
                if (string.IsNullOrEmpty(plainText)) return result;

                byte[] simpleBytes = Encoding.UTF8.GetBytes(plainText);

                result = Convert.ToBase64String(simpleBytes);
            }
            catch (Exception ex)
            {
                throw new EncryptionException(ex.Message, ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Decodes a cipher text.
        /// </summary>
        public static string Decode(string cipherText)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(cipherText)) return result;

                // Text that is not valid Base64 makes FromBase64String throw, which surfaces as
                // DecryptionException.
                byte[] encryptBytes = Convert.FromBase64String(cipherText);

                result = Encoding.UTF8.GetString(encryptBytes);
            }
            catch (Exception ex)
            {
                throw new DecryptionException(ex.Message, ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Encrypts a plain text.
        /// </summary>
        public static string Encrypt(string plainText, string key)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(plainText)) return result;

                byte[] key2 = null;

                using (MD5CryptoServiceProvider md5Cryptography = new MD5CryptoServiceProvider())
                {
                    // MD5 always yields 16 bytes, which TripleDES takes as a two-key 128-bit key,
                    // so a key string of any length works.
                    key2 = md5Cryptography.ComputeHash(Encoding.UTF8.GetBytes(key));

                    md5Cryptography.Clear();
                }

                byte[] encryptedValue = null;

                using (TripleDESCryptoServiceProvider tripleDesCryptography = new TripleDESCryptoServiceProvider())
                {
                    tripleDesCryptography.Key = key2;
                    // ECB with PKCS7 uses no IV, and the output is the UTF-8 length rounded up to
                    // the next multiple of 8, always adding at least one byte. For example, 5
                    // bytes give 8 bytes (12 Base64 characters) and 8 bytes give 16 (24
                    // characters).
                    tripleDesCryptography.Mode = CipherMode.ECB;
                    tripleDesCryptography.Padding = PaddingMode.PKCS7;

                    byte[] dataToEncrypt = Encoding.UTF8.GetBytes(plainText);

                    using (ICryptoTransform cryptoTransform = tripleDesCryptography.CreateEncryptor())
                    {
                        encryptedValue = cryptoTransform.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
                    }

                    tripleDesCryptography.Clear();
                }

                result = Convert.ToBase64String(encryptedValue, 0, encryptedValue.Length);
            }
            catch (Exception ex)
            {
                throw new EncryptionException(ex.Message, ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Decrypts a cipher text.
        /// </summary>
        public static string Decrypt(string cipherText, string key)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(cipherText)) return result;

                byte[] key2 = null;

                using (MD5CryptoServiceProvider md5Cryptography = new MD5CryptoServiceProvider())
                {
                    // The same key string must be given as for Encrypt, because both sides derive
                    // the TripleDES key from its MD5 hash.
                    key2 = md5Cryptography.ComputeHash(Encoding.UTF8.GetBytes(key));

                    md5Cryptography.Clear();
                }

                byte[] decryptedValue = null;

                using (TripleDESCryptoServiceProvider tripleDesCryptography = new TripleDESCryptoServiceProvider())
                {
                    tripleDesCryptography.Key = key2;
                    tripleDesCryptography.Mode = CipherMode.ECB;
                    tripleDesCryptography.Padding = PaddingMode.PKCS7;

                    byte[] encryptedData = Convert.FromBase64String(cipherText);

                    using (ICryptoTransform cryptoTransform = tripleDesCryptography.CreateDecryptor())
                    {
                        // With a different key the padding check usually fails and the
                        // CryptographicException becomes DecryptionException; on success
                        // TransformFinalBlock returns the data with padding removed.
                        decryptedValue = cryptoTransform.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
                    }

                    tripleDesCryptography.Clear();
                }

                result = Encoding.UTF8.GetString(decryptedValue);
            }
            catch (Exception ex)
            {
                throw new DecryptionException(ex.Message, ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Encrypts a plain text.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(plainText)) return result;

                // The IV is the ASCII bytes of initVector and must match Rijndael's 16-byte
                // default block size, so initVector needs 16 ASCII characters; the salt is taken
                // as ASCII as well.
                byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

                // hashAlgorithm is a hash name understood by PasswordDeriveBytes, such as SHA1,
                // and passwordIterations sets how many times it is applied.
                PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

                // keySize is in bits and divided by 8: 256 asks for 32 key bytes, and Rijndael
                // accepts only 128, 192 or 256 here.
                byte[] keyBytes = password.GetBytes(keySize / 8);

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;

                byte[] cipherTextBytes = null;

                using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                            // FlushFinalBlock writes the last padded block; the buffer is read
                            // only after it, so the ciphertext is complete and a multiple of 16
                            // bytes.
                            cryptoStream.FlushFinalBlock();

                            cipherTextBytes = memoryStream.ToArray();
                        }
                    }
                }

                result = Convert.ToBase64String(cipherTextBytes);
            }
            catch (Exception ex)
            {
                throw new EncryptionException(ex.Message, ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Decrypts a cipher text.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(cipherText)) return result;

                // Every parameter must match the ones used for encryption, since key and IV are
                // rebuilt from them rather than stored with the ciphertext.
                byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
                byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

                PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

                byte[] keyBytes = password.GetBytes(keySize / 8);

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;

                byte[] plainTextBytes = null;
                int decryptedByteCount;

                using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
                {
                    using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            // The plaintext is never longer than the ciphertext, so a buffer of
                            // the ciphertext's size is enough; decryptedByteCount then cuts off
                            // the unused tail left by removed padding.
                            plainTextBytes = new byte[cipherTextBytes.Length];
                            decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                        }
                    }
                }

                result = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
            }
            catch (Exception ex)
            {
                throw new DecryptionException(ex.Message, ex.InnerException);
            }

            return result;
        }
    }
}
