/*
 * Holds the request and result shapes for face comparison and for the capture call that also
 * carries media. The two request classes share their fields, except that the compare request has a
 * client photo id and the other adds video, source and code fields. The two result classes have
 * identical fields. Four classes are marked serializable; the file-location result is not.
 */
using System;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// 服务端的模型
    /// </summary>
    [Serializable]
    public class ParamsFaceCompare 
    {
        public string answerPaperId { get; set; }
        public string arrangementId { get; set; }
        public string basePhoto { get; set; }
        public string cameraList { get; set; }
        public string cameraName { get; set; }
        /// <summary>
        /// Stays Guid.Empty unless a caller sets it, so a request built without one carries the
        /// empty id.
        /// </summary>
        public Guid clientPhotoId { get; set; } = System.Guid.Empty;
        public string extName { get; set; }
        public string imageStr { get; set; }
        /// <summary>
        /// Typed int here, while the matching result field type is a string, so the value does not
        /// map across directly.
        /// </summary>
        public int type { get; set; }
    }

    /// <summary>
    /// Has the same property set as ResultFaceCorpuscle; a change to one is not carried to the
    /// other.
    /// </summary>
    [Serializable]
    public class ResultFaceCompare 
    {
        public int photoBeginTimes { get; set; }
        public int photoEndTimes { get; set; }
        public bool photoEndTest { get; set; }
        public int autoPhotoTimes { get; set; }
        public int useTime { get; set; }
        public bool photoBeginTest { get; set; }
        public string answerPaperId { get; set; }
        public string type { get; set; }
        public bool photoBeginAboveThreeTimes { get; set; }
        public string faceImage { get; set; }
        public int photoInPocessTest { get; set; }
        public string nowTime { get; set; }
    }

    /// <summary>
    /// 比对调用参数
    /// </summary>
    [Serializable]
    public class ParamsFaceCorpuscle
    {
        public string answerPaperId { get; set; }
        public string arrangementId { get; set; }
        public string basePhoto { get; set; }
        public string cameraList { get; set; }
        public string cameraName { get; set; }
        public string extName { get; set; }
        public string imageStr { get; set; }
        public int type { get; set; }

        /// <summary>
        /// Fields from here down have no counterpart in ParamsFaceCompare.
        /// </summary>
        public string videoFile { get; set; }
        /// <summary>
        /// Base64媒体流（仅截图和评卷过程使用）
        /// </summary>
        public string videoStr { get; set; }

        public string sourceId { get; set; }

        public string corpuscleCode { get; set; }
    }

    [Serializable]
    public class ResultFaceCorpuscle
    {
        public int photoBeginTimes { get; set; }
        public int photoEndTimes { get; set; }
        public bool photoEndTest { get; set; }
        public int autoPhotoTimes { get; set; }
        public int useTime { get; set; }
        public bool photoBeginTest { get; set; }
        public string answerPaperId { get; set; }
        public string type { get; set; }
        public bool photoBeginAboveThreeTimes { get; set; }
        public string faceImage { get; set; }
        public int photoInPocessTest { get; set; }
        public string nowTime { get; set; }
    }



    /// <summary>
    /// Unlike the other classes here, it is not marked serializable. It pairs a main file location
    /// and type with a check location and type for one source id.
    /// </summary>
    public class ResultFaceCorpuscleFile
    {
        /// <summary>
        /// 录取资料文件类型
        /// </summary>
        public string contentType { get; set; }
        /// <summary>
        /// 文件路径（主菜单）
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 资源ID
        /// </summary>
        public string sourceId { get; set; }

        /// <summary>
        /// 校验文件类型
        /// </summary>
        public string checkContentType { get; set; }

        /// <summary>
        /// 文件路径（校验菜单）
        /// </summary>
        public string checkUrl { get; set; }
    }
}
