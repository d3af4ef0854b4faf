/*
 * Describes the result of saving a recorded answer file for an arrangement: the stored file's path
 * and size, the recording count and a success flag.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
   public class OTSSaveSrContentReModel
    {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// Nested object whose only member is relativePath; it stays null unless set.
        /// </summary>
        public Filedata Filedata { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string imgUrl { get; set; }
        /// <summary>
        /// 学生已录音的次数
        /// </summary>
        public int studentSoundRecordingQuestionAnswerTimes { get; set; }
        public string filePathUploaded { get; set; }
        /// <summary>
        /// 上传文件的大小（字节数）
        /// </summary>
        public int fileSize { get; set; }
        /// <summary>
        /// 保存结果（true、false）
        /// </summary>
        public bool successed { get; set; }


    }
    public class Filedata
    {
        public string relativePath { get; set; }
    }
}
