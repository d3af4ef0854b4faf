/*
 * Wraps RSA for messages exchanged with OTS: C2OTS encrypts with the client-to-server public key,
 * and OTS2C decrypts with the server-to-client private key.
 */
using JaltaVio.OTSClient.AppData.Encryption;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.Transfer
{
    public static class Security
    {
        public static string C2OTS(string plaintext)
        {
            return Rsa.Encrypt(OTSKeys.C2S_C_PublicKey, plaintext); 
        }

        public static string OTS2C(string ciphertext)
        {
            return Rsa.Decrypt(OTSKeys.S2C_C_PrivateKey, ciphertext); 
        }
    }
}
