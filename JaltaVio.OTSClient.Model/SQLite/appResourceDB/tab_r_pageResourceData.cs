/*
 * Stored page resource: its path, hash and creation time, with the body held both as text and as
 * bytes.
 */
namespace JaltaVio.OTSClient.Model.SQLite.appResourceDB
{
    using System;

    public class tab_r_pageResourceData
    {
        public System.DateTime createDate { get; set; }

        public string fileBody { get; set; }

        public byte[] fileBodyBytes { get; set; }

        public string fileMd5 { get; set; }

        public string filePath { get; set; }
    }
}
