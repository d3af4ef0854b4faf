/*
 * Prepares a recorded face-capture video for submission by putting either an upload source id or a
 * Base64 copy of the video into a ParamsFaceCorpuscle. GetFaceCorpuscleFile asks the service for
 * upload targets, and the payload of the JSON reply is itself a JSON string, so it is parsed
 * twice. CreateVideoFile reads the app_uploadVideoMode setting. In mode "tx" it uploads the video
 * and the base photo to the returned URLs and keeps the sourceId. In any other mode, or when no
 * targets come back, it embeds the file as Base64.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    /// <summary>
    /// PC摄像头基础信息获取
    /// </summary>
    public class OTSCameraBusiness
    {
        /// <summary>
        /// 获取视频上传文件
        /// </summary>
        /// <returns></returns>
        public static OTSResultData<ResultFaceCorpuscleFile> GetFaceCorpuscleFile()
        {
            string result = OTSCamera.GetFaceCorpuscleFile();
            // The result starts as a failure (status -1), so an exception while parsing returns
            // this default; status becomes 1 only after both parse steps succeed.
            OTSResultData<ResultFaceCorpuscleFile> oTSResultData = new OTSResultData<ResultFaceCorpuscleFile>
            {
                status = -1,
                error = "生成上传文件失败"
            };
            try
            {
                // The data field of the reply is a JSON string, so it is deserialized a second
                // time into the upload target details: url, contentType, checkUrl,
                // checkContentType and sourceId.
                var resultCorpuscleFile = result.ToObject<OTSResultData<string>>();
                oTSResultData.data = new ResultFaceCorpuscleFile();
                oTSResultData.data = resultCorpuscleFile.data.ToObject<ResultFaceCorpuscleFile>();

                oTSResultData.status = 1;
                oTSResultData.error = "ok";
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("GetFaceCorpuscleFile()", 9, ex);
            }
            return oTSResultData;
        }

        /// <summary>
        /// 创建视频文件(人脸采集)
        /// </summary>
        /// <param name="videoPath"></param>
        /// <param name="ParamsFacedata"></param>
        public static void CreateVideoFile(string videoPath, ref ParamsFaceCorpuscle ParamsFacedata)
        {
            // Both outputs are cleared first so the caller never sees values from an earlier call;
            // on return at most one of them is set.
            ParamsFacedata.videoStr = null;
            ParamsFacedata.sourceId = null;
            try
            {
                //获取文件上传类型
                string current_uploadVideoMode = SessionConfigInfoData.Get<string>("app_uploadVideoMode", "tx");

                //上传到腾讯云
                if (current_uploadVideoMode.Equals("tx"))
                {
                    //获取视频上传文件
                    var resultFiledata = OTSCameraBusiness.GetFaceCorpuscleFile();
                    if (resultFiledata.status == 1 && resultFiledata.data != null)
                    {
                        //上传视频文件（采集的压缩文件，采集的原图）
                        string errMsg = "";
                        bool upResult = NetHelper.SetPutFile(resultFiledata.data.url,
                            videoPath, resultFiledata.data.contentType, out errMsg);
                        // The photo upload is best effort: its result is ignored and any exception
                        // it raises is swallowed, so only the video upload decides success.
                        try
                        {
                            //视频上传成功
                            if (upResult)
                            {
                                //上传采集图片的原始文件
                                string sourceFilePath = ViewFaceCoreBasePhotoData.basePhotoRelateData.basePhotoLocalUrl;
                                if (!string.IsNullOrEmpty(sourceFilePath))
                                {
                                    NetHelper.SetPutFile(resultFiledata.data.checkUrl,
                                        sourceFilePath, resultFiledata.data.checkContentType, out errMsg);
                                }
                            }
                        }
                        catch { }

                        if (upResult)
                        {
                            ParamsFacedata.sourceId = resultFiledata.data.sourceId;
                        }
                        else
                        {
                            // The throw reaches the outer catch, which clears both fields and
                            // logs, so a failed video upload leaves the caller with neither a
                            // sourceId nor a Base64 fallback.
                            throw new Exception(string.Format("tx upload error {0}", errMsg));
                        }
                    }
                    else
                    {
                        // When the service returns no usable upload target, the video is sent
                        // inline instead.
                        ParamsFacedata.videoStr = GetRecFileBase64Str(videoPath);
                    }
                }
                else
                {
                    ParamsFacedata.videoStr = GetRecFileBase64Str(videoPath);
                }
            }
            catch (Exception ex)
            {
                ParamsFacedata.videoStr = null;
                ParamsFacedata.sourceId = null;
                LogHelper.WriteErrorLog("Control_OTSCameraPlayer1_FinishRec()", 7, ex);
            }
        }

        /// <summary>
        /// 获取录制文件的Base64字符串
        /// </summary>
        /// <param name="filePath">录制文件路径</param>
        private static string GetRecFileBase64Str(string filePath)
        {
            // A missing file gives an empty string rather than null, so videoStr is then set but
            // empty.
            string base64Str = "";
            if (System.IO.File.Exists(filePath))
            {
                base64Str = Convert.ToBase64String(System.IO.File.ReadAllBytes(filePath));
            }
            return base64Str;
        }
    }
}
