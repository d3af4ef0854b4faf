/*
 * Holds two process-wide EncryptionItem instances, one for OTS and one for Manage, created at type
 * initialization; public setters let any code replace them.
 */
using JaltaVio.OTSClient.Model.App.AppModel;

namespace JaltaVio.OTSClient.AppData
{
    public static class Encryption
    {
        /// <summary>
        /// Ots加密Key VI集合
        /// </summary>
        public static EncryptionItem OTSKeys { get; set; } = new EncryptionItem();

        /// <summary>
        /// Manage加密Key VI集合
        /// </summary>
        public static EncryptionItem ManageKeys { get; set; } = new EncryptionItem();
    }
}
