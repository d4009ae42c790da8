using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Fenberel.Core.Helpers
{
    /// <summary>
    /// Signature checks against certificates of the machine's store.
    /// </summary>
    public static class CriptographyUtils
    {
        /// <summary>
        /// True when the signature of data (SHA-256, PKCS#1) was made with the key of the
        /// certificate with that thumbprint; false when no such certificate is found.
        /// </summary>
        public static bool VerifyData(byte[] data, byte[] signature, string thumbprint)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2Collection certificados = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                if (certificados.Count == 0)
                {
                    return false;
                }

                using (RSA rsa = certificados[0].GetRSAPublicKey())
                {
                    return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
            }
            finally
            {
                store.Close();
            }
        }
    }
}
