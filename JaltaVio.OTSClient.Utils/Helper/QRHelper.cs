using QRCoder;
using System;

namespace JaltaVio.OTSClient.Utils
{
    public static class QRHelper
    {
        /// <summary>
        /// 生成二维码图片（页面直接显示的 data:image/png;base64 字符串）
        /// </summary>
        public static string encoding(string url)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(url ?? "", QRCodeGenerator.ECCLevel.Q))
                return "data:image/png;base64," + Convert.ToBase64String(new PngByteQRCode(data).GetGraphic(8));
        }
    }
}
