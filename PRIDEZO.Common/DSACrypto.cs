/*
 * Checks a DSA signature over an already computed hash against one public key built into the code,
 * answering false rather than throwing when anything goes wrong.
 */
using System.Security.Cryptography;

namespace PRIDEZO.Common
{
    public class DSACrypto
    {
        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="HashValue">原明文经过同种hash算法加密后的明文</param>
        /// <param name="SignedHashValue">签名</param>
        /// <param name="HashAlg">hash算法</param>
        public static bool DSAVerifyHash(byte[] HashValue, byte[] SignedHashValue, string HashAlg)
        {
            try
            {
                DSACryptoServiceProvider DSA = new DSACryptoServiceProvider();
                // The key XML carries no private X value, so this provider can only verify, not
                // sign.
                DSA.FromXmlString("<DSAKeyValue><P>vNnoFcDHf+slMONVyLgb5fkoLlH1EXvuUCpMCijJoMGaVPBZAYew3gNzQZsCZ+8ELB2J/XE5IJtJnG5nlkZKNYs3BxbMv/HFFNqjnkWPMyNTZ0kIwSe8OUOrP9gYyaHbctgNqp5l1JevzMeNuA8VCVUOVeZM2LJGUCLaIkcAYtc=</P><Q>r5SPWyJAAkx18zz+MNju26FanNE=</Q><G>ecOPyB64mhCFg1TQdmp/vugyTUFeHGTtS8/duu/cT0KvUufnd8qVEqJfaI2DxQ+Gn1xcnBZIZl5b/xg8Uq4v27epVdGzGDB8tZVGo54c1GVZZGvuRsSwBflQkkiLX9b6zYoVaApqXw2ib85mfeZdrrlxPoHegkziAbjUyxnphbs=</G><Y>nUk1KcHYfNFZ1fU4i43vUNghYnpyyvEAmM+if+rD3By9eR/KThno4VbaRyCMO8Lmx5nLDbnpl4vhjnCGpO/ntLf/k9ltDgsJ9DqCqmjgg/O4+VirxJ4JI2Az/73OP+5emKpG5M1FWIHcCt506VofxSqAFrcNtRUtKb7JHTbAy8w=</Y><J>AAAAARNZaCnLEBtNBeupOxvloD7Tayijo9YqRBGOHLRr0fQZfkhy+IhNzRGsIeioRxrPQKwh+NWICY1ffXJ64G3FCsDF2yC8XiDsP5Ay+3S6RVro5BuQqTLMkckv4As/aIN3gCCMs7i3zNAVCjcS9g==</J><Seed>sjWsXlD4EMex7wnkMj2wBugdhNU=</Seed><PgenCounter>Mg==</PgenCounter></DSAKeyValue>");
                DSASignatureDeformatter DSADeformatter = new DSASignatureDeformatter(DSA);
                // HashAlg names the algorithm that produced HashValue; it must match the one used
                // when signing.
                DSADeformatter.SetHashAlgorithm(HashAlg);
                return DSADeformatter.VerifySignature(HashValue, SignedHashValue);
            }
            catch
            {
                // Any failure, such as a malformed signature or an unknown algorithm name, is
                // reported the same way as an invalid signature.
                return false;
            }
        }
 
    }
}
