/*
 * Encrypts and decrypts strings with TripleDES under one fixed key and IV. The string-level
 * EncryptText turns each cipher byte into its decimal digits and puts a separator before each one.
 * The separators are drawn from Const.Varchar_NoDigital by a Random seeded from the plaintext.
 * DecryptText undoes this by mapping every separator character to '|', splitting, parsing the
 * bytes and decrypting them through the byte-level overloads.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Linq;

namespace PRIDEZO.Common
{
    public class TripleDESCrypto
    {
        //密钥参数
        static readonly byte[] Key = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY_24_BYTES");
        /// <summary>
        /// Shared by all four methods, so text produced by EncryptText decrypts only with these
        /// same bytes.
        /// </summary>
        static readonly byte[] IV = Encoding.UTF8.GetBytes("PLACE_IV");

        #region 加密
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="plaintext"></param>
        /// <returns></returns>
        public static string EncryptText(string plaintext)
        {
            byte[] bArr = EncryptText(plaintext, Key, IV);
            // The seed is the sum of the character codes; for example, "ab" gives 97 + 98 = 195.
            // The same plaintext therefore always yields the same output text.
            int num = 0;
            foreach (char chr in plaintext)
            {
                num += chr;
            }
            var str = new StringBuilder();
            Random r = new Random(num);
            int Length = Const.Varchar_NoDigital.Length;
            // Separators are never digits, so the decimal numbers stay apart. Bytes 12 and 200
            // with separators x and Q give "x12Q200", and Substring(1) drops the leading separator
            // to leave "12Q200".
            foreach (byte b in bArr)
            {
                str.Append(Const.Varchar_NoDigital[r.Next(0, Length)]);
                str.Append(b);
            }
            return str.ToString().Substring(1);
        }
        #endregion

        #region 解密
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="Ciphertext"></param>
        /// <returns></returns>
        public static string DecryptText(string Ciphertext)
        {
            // When position i holds a separator, every occurrence of that character is replaced by
            // '|' at once. '|' is not in Varchar_NoDigital, so it is never replaced again.
            // "12Q200" becomes "12|200" and parses to bytes 12 and 200.
            for (int i = 0; i < Ciphertext.Length; i++)
            {
                foreach (char c in Const.Varchar_NoDigital)
                {
                    if (Ciphertext[i] == c)
                    {
                        Ciphertext = Ciphertext.Replace(c, '|');
                        break;
                    }
                }
            }
            string[] strArr = Ciphertext.Split(new char[] { '|' });
            var bArr = strArr.Select(p => byte.Parse(p)).ToArray();
            // The output buffer is as long as the ciphertext, so after padding is removed its tail
            // is left as zero bytes, which TrimEnd strips.
            return DecryptText(bArr, Key, IV).TrimEnd('\0');
        }
        #endregion

        #region EncryptText
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="source"></param>
        /// <param name="Key"></param>
        /// <param name="IV"></param>
        /// <returns></returns>
        public static byte[] EncryptText(string source, byte[] Key, byte[] IV)
        {
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream;
            TripleDESCryptoServiceProvider triple = new TripleDESCryptoServiceProvider();
            ICryptoTransform encrypto = triple.CreateEncryptor(Key, IV);
            cryptoStream = new CryptoStream(memoryStream, encrypto, CryptoStreamMode.Write);
            // FlushFinalBlock adds the provider's default PKCS7 padding, rounding the output up to
            // the next 8-byte block: 5 plaintext bytes give 8, and 8 give 16.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(source);
            try
            {
                cryptoStream.Write(bytes, 0, bytes.Length);
                cryptoStream.FlushFinalBlock();
                return memoryStream.ToArray();
            }
            catch (CryptographicException e)
            {
                // Only CryptographicException is rewrapped, as a plain Exception with a message
                // prefix; other exceptions pass through unchanged.
                throw new Exception("加密出错：" + e.Message);
            }
            finally
            {
                cryptoStream.Close();
                memoryStream.Close();
            }
        }
        #endregion

        #region DecryptText
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="dataBytes"></param>
        /// <param name="Key"></param>
        /// <param name="IV"></param>
        /// <returns></returns>
        public static string DecryptText(byte[] dataBytes, byte[] Key, byte[] IV)
        {
            MemoryStream memoryStream = new MemoryStream(dataBytes);
            CryptoStream cryptoStream;
            TripleDESCryptoServiceProvider triple = new TripleDESCryptoServiceProvider();
            ICryptoTransform decrypto = triple.CreateDecryptor(Key, IV);
            cryptoStream = new CryptoStream(memoryStream, decrypto, CryptoStreamMode.Read);
            byte[] bytes = new byte[dataBytes.Length];
            try
            {
                cryptoStream.Read(bytes, 0, bytes.Length);
                return System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (CryptographicException e)
            {
                throw new Exception("解密出错：" + e.Message);
            }
            finally
            {
                cryptoStream.Close();
                memoryStream.Close();
            }
        }
        #endregion
    }
}
