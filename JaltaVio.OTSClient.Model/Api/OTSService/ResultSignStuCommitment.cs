/*
 * Parameters for the student commitment signature calls: requesting a QR code for an arrangement
 * by signature method, saving a signature image string with extName, and checking by arrangement.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsGetStudentCommitmentSignatureQRCode
    {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 签字方式
        /// </summary>
        public int signatureMethod { get; set; }
    }
    public class ParamsSaveStudentCommitmentSignature {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 图片转化为字符串
        /// </summary>
        public string imageStr { get; set; }
        /// <summary>
        /// Sent alongside imageStr as a separate string.
        /// </summary>
        public string extName { get; set; }
    }
    public class ParamsCheckStudentCommitmentSignature
    {
        public string arrangementId { get; set; }
    }
}
