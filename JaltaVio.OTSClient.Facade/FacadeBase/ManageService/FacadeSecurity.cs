using static JaltaVio.OTSClient.AppData.Encryption;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.Facade
{
    public static class FacadeSecurity
    {
		/// <summary>
		/// OTSClient向OTSServer请求(公钥加密)
		/// </summary>
		/// <param name="plaintext">明文内容</param>
		/// <returns></returns>
		public static string C2OTS(string plaintext)
		{
			return Rsa.Encrypt(OTSKeys.C2S_C_PublicKey, plaintext);
		}

		/// <summary>
		/// OTSClient向OTSServer请求(私钥解密钥)
		/// </summary>
		/// <param name="ciphertext">密文内容</param>
		/// <returns></returns>
		public static string OTS2C(string ciphertext)
		{
			return Rsa.Decrypt(OTSKeys.S2C_C_PrivateKey, ciphertext);
		}

		/// <summary>
		/// OTSClient向ManageServer请求(公钥加密)
		/// </summary>
		/// <param name="plaintext">明文内容</param>
		/// <returns></returns>
		public static string C2Manage(string plaintext)
		{
			return Rsa.Encrypt(ManageKeys.S2C_S_PublicKey, plaintext);
		}

		/// <summary>
		/// OTSClient向ManageServer请求(私钥解密钥)
		/// </summary>
		/// <param name="ciphertext">密文内容</param>
		/// <returns></returns>
		public static string ManageC2(string ciphertext)
		{
			return Rsa.Decrypt(ManageKeys.S2C_C_PrivateKey, ciphertext);
		}
	}
}
