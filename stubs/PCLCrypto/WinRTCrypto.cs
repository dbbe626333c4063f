// Stand-in for PCLCrypto (not served): the symmetric-key members the code calls, done with
// System.Security.Cryptography. With no IV passed, CBC runs on an IV of zero bytes.
using System.IO;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum SymmetricAlgorithm
    {
        DesCbcPkcs7
    }

    public static class WinRTCrypto
    {
        public static SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProviderFactory();

        public static CryptographicEngine CryptographicEngine { get; } = new CryptographicEngine();
    }

    public class SymmetricKeyAlgorithmProviderFactory
    {
        public SymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
        {
            return new SymmetricKeyAlgorithmProvider(algorithm);
        }
    }

    public class SymmetricKeyAlgorithmProvider
    {
        public SymmetricKeyAlgorithmProvider(SymmetricAlgorithm algorithm)
        {
            Algorithm = algorithm;
        }

        public SymmetricAlgorithm Algorithm { get; }

        public CryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            return new CryptographicKey(Algorithm, keyMaterial);
        }
    }

    public class CryptographicKey
    {
        internal CryptographicKey(SymmetricAlgorithm algorithm, byte[] keyMaterial)
        {
            Algorithm = algorithm;
            KeyMaterial = (byte[])keyMaterial.Clone();
        }

        internal SymmetricAlgorithm Algorithm { get; }

        internal byte[] KeyMaterial { get; }

        internal System.Security.Cryptography.SymmetricAlgorithm CreateAlgorithm()
        {
            // DesCbcPkcs7 is the only algorithm the code opens.
            var des = DES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            des.Key = KeyMaterial;
            des.IV = new byte[des.BlockSize / 8];
            return des;
        }
    }

    public class CryptographicEngine
    {
        public byte[] Encrypt(CryptographicKey key, byte[] data)
        {
            using (var algorithm = key.CreateAlgorithm())
            using (var transform = algorithm.CreateEncryptor())
            {
                return Transform(transform, data);
            }
        }

        public byte[] Decrypt(CryptographicKey key, byte[] data)
        {
            using (var algorithm = key.CreateAlgorithm())
            using (var transform = algorithm.CreateDecryptor())
            {
                return Transform(transform, data);
            }
        }

        private static byte[] Transform(ICryptoTransform transform, byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
