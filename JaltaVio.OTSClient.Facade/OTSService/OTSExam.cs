/*
 * Wraps the exam-related operations of the remote service in static methods, most of which pass an
 * operation name, null and the parameter object converted by ToUriParam to PostOTSApiResultData
 * from OTSFacadeBase and return the response text. A few do local work first. Answer submissions
 * pass the answer text through FacadeSecurity.C2OTS. Face comparison updates the matching entry in
 * the shared TakePhotoData.takePhotoTime list. The corpuscle comparison reads its input from
 * SessionData. The upload methods decode base64 image data into a stream, name it with a fresh
 * GUID and send it through PostUploadFile. Some failures come back as OTSResultData with a
 * negative status.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.OTSBusiness;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSExam : OTSFacadeBase
    {

        #region 安排

        #region  按安排类型和考试课程代码查看考试安排

        /// <summary>
        /// 按安排类型和考试课程代码查看考试安排
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string QueryStudentArrangementListByTypeIdAndCoursecode(ParamsQueryStudentArrangementListByTypeIdAndCoursecode param)
        {
            // The operation name given to PostOTSApiResultData matches the method name here, and
            // every such call in this class passes null as the second argument.
            var reponseData = PostOTSApiResultData<ParamsQueryStudentArrangementListByTypeIdAndCoursecode>("QueryStudentArrangementListByTypeIdAndCoursecode", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #endregion

        #region 考试

        #region 答卷-获取题目

        public static string StartAnswerPaper(ParamsStartAnswerPaper param)
        {
            var reponseData = PostOTSApiResultData<ParamsStartAnswerPaper>("StartAnswerPaper", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 答卷-人脸验证拍照预留

        public static string StartAnswerPaperWithPhotoByClient(ParamsStartAnswerPaperWithPhotoByClient param)
        {
            // The operation posted is StartAnswerPaperWithPhoto, without the ByClient suffix that
            // the method name carries.
            var reponseData = PostOTSApiResultData<ParamsStartAnswerPaperWithPhotoByClient>("StartAnswerPaperWithPhoto", null, param.ToUriParam());
            return reponseData;
        }

        #endregion

        #region 答卷-人脸识别-获取库ID

        public static string GetCorpuscleCodeByClient()
        {
            // No parameter object is sent; ParamsFaceCompare appears only as the type argument.
            var reponseData = PostOTSApiResultData<ParamsFaceCompare>("GetCorpuscleCodeByClient", null);
            return reponseData;
        }
        #endregion


        #region 答卷-人脸识别-比对比对 预留服务器 无效

        public static string FaceCorpuscleByClient()
        {
            // The input is not a parameter but is read from the session store, so a
            // ParamsFaceCorpuscle must have been stored under FaceCorpuscleData before this call.
            var p = SessionData.Get<ParamsFaceCorpuscle>("FaceCorpuscleData");
            OTSResultData<string> result = new OTSResultData<string>();
            // Either field being non-null is enough to post; only when both sourceId and videoStr
            // are null does the method build a status -1 result with an upload-failure message
            // without contacting the server.
            if (p.sourceId != null || p.videoStr != null)
            {
                var reponseData = PostOTSApiResultData<ParamsFaceCorpuscle>("FaceCorpuscleByClient", null, p.ToUriParam());
                return reponseData;
            }
            else
            {

                result.status = -1;
                result.error = "上传文件失败，请重试";
            }
            return Json.ToJson(result);
        }
        #endregion

        #region 答卷-人脸识别-比对比对

        public static string FaceCompare(ParamsFaceCompare param)
        {
            string result = "";
            // An empty or missing image skips the server call but still produces a status -2
            // result, so the photo state is updated on both paths.
            if (param.imageStr.IsNullOrEmpty() == false)
            {
                result = PostOTSApiResultData<ParamsFaceCompare>("FaceCompare", null, param.ToUriParam());
                var data = Json.ToJson(result);
                // The status is passed on as text, so only a status that renders as "1" counts as
                // a successful match in SetTakePhotoTimeState.
                SetTakePhotoTimeState(param, data.status.ToString());
            }
            else
            {

                OTSResultData<string> resultData = new OTSResultData<string>();
                resultData.data = "";
                resultData.error = "获取图像错误";
                resultData.status = -2;
                SetTakePhotoTimeState(param, resultData.status.ToString());
                result = Json.ToJson(resultData);
            }
            return result;

        }
        /// <summary>
        /// Only requests with type 3 touch the shared photo schedule. The first entry in
        /// TakePhotoData.takePhotoTime with the same clientPhotoId becomes FaceHaveSucess when the
        /// status is "1" and NotTake otherwise. For example, the local -2 result gives "-2" and
        /// sets the entry to NotTake. With no matching entry, or with any other type, nothing
        /// changes.
        /// </summary>
        private static void SetTakePhotoTimeState(ParamsFaceCompare param, string dataStatus)
        {
            if (param.type == 3)
            {
                var item = TakePhotoData.takePhotoTime.FirstOrDefault(p => p.clientPhotoId == param.clientPhotoId);
                if (item != null)
                {
                    if (dataStatus == "1")
                    {
                        item.takeState = enumTakeState.FaceHaveSucess;
                    }
                    else
                    {
                        item.takeState = enumTakeState.NotTake;
                    }
                }
            }
        }

        #endregion

        #region 答卷-重置考试开始时间

        /// <summary>
        ///   重置考试开始时间
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string ResetAnswerPaperStartTime(ParamsResetAnswerPaperStartTime param)
        {
            var reponseData = PostOTSApiResultData<ParamsResetAnswerPaperStartTime>("ResetAnswerPaperStartTime", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 答卷-临时保存答案

        /// <summary>
        ///临时保存答案
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string TempSaveAnswerPaper(ParamsTempSaveAnswerPaper param)
        {
            // The answer text on the caller's parameter object is replaced by its C2OTS form
            // before sending, so the caller's object holds the converted value afterwards.
            param.paperAnswerResult = FacadeSecurity.C2OTS(param.paperAnswerResult.ToString());
            var reponseData = PostOTSApiResultData<ParamsTempSaveAnswerPaper>("TempSaveAnswerPaper", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 答卷-提交答卷

        /// <summary>
        /// 提交答案
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string SubmitAnswerPaper(ParamsSubmitAnswerPaper param)
        {
            // Applies the same paperAnswerResult conversion as TempSaveAnswerPaper before the
            // final submission.
            param.paperAnswerResult = FacadeSecurity.C2OTS(param.paperAnswerResult.ToString());
            var reponseData = PostOTSApiResultData<ParamsSubmitAnswerPaper>("SubmitAnswerPaper", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 答卷-查看试卷
        /// <summary>
        /// 查看试卷
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string QueryAnswerPaperDetails(ParamsQueryAnswerPaperDetails param)
        {
            var reponseData = PostOTSApiResultData<ParamsQueryAnswerPaperDetails>("QueryAnswerPaperDetails", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 考试统计-考生信息

        /// <summary>
        /// 考试统计-考生信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string QueryArrangementStatisticsStudentList(ParamsQueryArrangementStatisticsStudentList param)
        {
            var reponseData = PostOTSApiResultData<ParamsQueryArrangementStatisticsStudentList>("QueryArrangementStatisticsStudentList", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 按查询条件分页获取可阅卷、批卷的题目列表摘要

        public static string QueryCorrectionTypeByCondition(ParamsQueryCorrectionTypeByCondition param)
        {
            var reponseData = PostOTSApiResultData<ParamsQueryCorrectionTypeByCondition>("QueryCorrectionTypeByCondition", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #endregion

        #region 自定义考试活动信息统计
        public static string ActivityArrangementQualificationTest(ParamsactivityArrangementQualificationTest param)
        {
            var reponseData = PostOTSApiResultData<ParamsactivityArrangementQualificationTest>("ActivityArrangementQualificationTest", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 上传文件

        static public string UploadFileToServer(string filebase64)
        {
            // Everything up to and including the first comma is dropped, which removes a data-URI
            // prefix such as "data:image/jpeg;base64,". With no comma, IndexOf gives -1, so the
            // start index is 0 and the whole string is decoded. Malformed base64 throws here,
            // since nothing in this method catches it.
            var bytes = Convert.FromBase64String(filebase64.Substring((filebase64.IndexOf(",") + 1)));
            MemoryStream stream = new MemoryStream(bytes);
            // Every upload gets a new GUID name ending in .jpg, whatever the actual image format
            // is.
            string fileName = Guid.NewGuid().ToString() + ".jpg";
            string reponseData = PostUploadFile("UploadImage", fileName, stream, null);
            return reponseData;
        }


        #region 上传base64 图片文件到OSS

        /// <summary>
        /// 上传base64 图片文件到OSS
        /// </summary>
        /// <param name="filebase64"></param>
        /// <returns></returns>
        static public UploadFileDataModel UploadImgToServer(string filebase64)
        {
            // Strips the prefix the same way as UploadFileToServer. Unlike that method, any
            // exception from decoding, uploading or reading the response is swallowed, and the
            // model is returned with whichever fields were set before the failure, so callers must
            // check filePathUploaded themselves.
            var base64Data = filebase64.Substring((filebase64.IndexOf(",") + 1));
            UploadFileDataModel data = new UploadFileDataModel();
            try
            {
                var bytes = Convert.FromBase64String(base64Data);
                MemoryStream stream = new MemoryStream(bytes);
                string fileName = Guid.NewGuid().ToString() + ".jpg";
                string reponseData = PostUploadFile("UploadImage", fileName, stream, null);
                var result = Json.ToObject<UploadFileReturnModel>(reponseData);
                //上传成功返回的文件在文件服务器内相对地址
                data.filePathUploaded = result.data.filePathUploaded;
                // The name comes from the path the server returned, not from the GUID that was
                // sent; a returned path ending in abc.jpg yields abc.
                data.fileName = System.IO.Path.GetFileNameWithoutExtension(result.data.filePathUploaded);
                data.fileSuffix = ".jpg";
            }
            catch (Exception)
            {

            }
            return data;
        }
        #endregion

        #region 上传json图片文件到服务器
        /// <summary>
        /// 上传json图片文件到服务器
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        static public OTSResultData<UploadFileDataModel> UploadFileToServerByPath(string path)
        {

            // Starts out as success with an empty model, so for a path that does not exist nothing
            // is uploaded and status 1 is returned with no file data.
            OTSResultData<UploadFileDataModel> data = new OTSResultData<UploadFileDataModel>()
            {
                data = new UploadFileDataModel(),
                error = "",
                status = 1
            };//文件后缀名
            string fileSuffix = string.Empty;
            try
            {
                if (File.Exists(path))
                {

                    // Lowercased, so a file named Photo.JPG is uploaded and reported with the
                    // suffix ".jpg".
                    fileSuffix = Path.GetExtension(path).ToLower();
                    #region 不压缩
                    string base64 = JaltaVio.OTSClient.Utils.Extend.Ext.FileToBase64(path);
                    // Applies the same first-comma prefix stripping as the other uploads to
                    // whatever FileToBase64 returns.
                    var bytes1 = Convert.FromBase64String(base64.Substring((base64.IndexOf(",") + 1)));
                    MemoryStream stream = new MemoryStream(bytes1);
                    string fileName = Guid.NewGuid().ToString() + fileSuffix;
                    string reponseData = PostUploadFile("UploadImage", fileName, stream, null);
                    UploadFileReturnModel result = Json.ToObject<UploadFileReturnModel>(reponseData);


                    // Only status 1 copies the server path into the result; any other status
                    // passes the server's error text through with status -1.
                    if (result.status == 1)
                    {
                        //上传成功返回的文件在文件服务器内相对地址
                        data.data.filePathUploaded = result.data.filePathUploaded;
                        // Unlike UploadImgToServer, the reported name is the local file's name
                        // without its extension, not the name the server stored.
                        data.data.fileName = System.IO.Path.GetFileNameWithoutExtension(path);
                        data.data.fileSuffix = fileSuffix;
                    }
                    else
                    {
                        data.error = result.error;
                        data.status = -1;
                    }
                    #endregion

                }
            }
            catch (Exception)
            {
                // Any exception from reading, decoding, uploading or parsing becomes a generic
                // failure message with status -1.
                data.error = "上传失败";
                data.status = -1;
            }

            return data;

        }
        #endregion

        #endregion
    }
}
