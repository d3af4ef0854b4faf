/*
 * Holds one process argument: the face-detection type, as a string.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ProcessArguments
    {
        /// <summary>
        /// 人脸检测类型
        /// </summary>
        public string faceDetectType { get; set; }
    }
}
