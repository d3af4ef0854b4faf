using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Utils;
using System.Security.Cryptography;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class FacadeTests
    {
        [Fact]
        public void FacadeSecurity_EncryptsLongTextForManageAndDecryptsItsAnswer()
        {
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                Encryption.ManageKeys.S2C_S_PublicKey = rsa.ToXmlString(false);
                Encryption.ManageKeys.S2C_C_PrivateKey = rsa.ToXmlString(true);
            }
            var text = new string('考', 200);
            Assert.Equal(text, Rsa.Decrypt(Encryption.ManageKeys.S2C_C_PrivateKey, FacadeSecurity.C2Manage(text)));
            Assert.Equal("答复" + text, FacadeSecurity.ManageC2(Rsa.Encrypt(Encryption.ManageKeys.S2C_S_PublicKey, "答复" + text)));
        }
    }
}
