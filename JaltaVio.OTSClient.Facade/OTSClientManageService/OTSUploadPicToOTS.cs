/*
 * Asks the management API for a Guid upload identifier or for a file URL string, sending the
 * logged-in user name and configured school code each time. Each method starts from a result
 * already marked State -1 with a failure message. It replaces that result only when the server's
 * reply has a State other than -1. Any exception is logged with code 9 instead of thrown, so
 * callers get either the preset failure or the server's reply and must check State.
 */
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.Api.ManageService;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils.Json;
using System;
using JaltaVio.OTSClient.Utils;
using Newtonsoft.Json;

namespace JaltaVio.OTSClient.Facade.OTSClientManageService
{
    /// <summary>
    /// 上传图像到OTS
    /// </summary>
    public class OTSUploadPicToOTS : ManageServiceFaceBase
    {
        /// <summary>
        /// 创建唯一标识
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<Guid> CreateID()
        {
            // This preset failure result is what the caller receives when the server returns State
            // -1 or an exception occurs.
            ManageResultData<Guid> result = new ManageResultData<Guid>()
            {
                ReMsg = "创建上传标识失败",
                State = -1
            };

            try
            {
                UploadFileToOTSModel param = new UploadFileToOTSModel();

                ManageRequestData<string> request = new ManageRequestData<string>()
                {
                    Finger = SessionData.Get<string>("userPCInfoMD5"),
                    SchoolCode = AppConfigData.schoolCode
                };
                param.userId = LoginUserInfo.userName;
                param.tenant = AppConfigData.schoolCode;
                // The parameter object carries the user name as userId and the school code as
                // tenant. It is serialized with the project's Json helper and then passed through
                // C2Manage.
                request.ParamData = FacadeSecurity.C2Manage(Json.ToJson(param));
                ManageResultData<Guid> ret = GetApiResultData<Guid, string>(request, "/UploadFileToOTS/CreateID");
                if (ret.State != -1)
                {
                    result = ret;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("CreateID", 9, ex);
            }
            return result;
        }

        /// <summary>
        /// 获取图片数据
        /// </summary>
        /// <param name="uploadId"></param>
        /// <returns></returns>
        public static ManageResultData<string> GetFileUrl(Guid uploadId)
        {
            ManageResultData<string> result = new ManageResultData<string>()
            {
                ReMsg = "获取文件失败",
                State = -1
            };

            try
            {
                UploadFileToOTSModel param = new UploadFileToOTSModel();

                ManageRequestData<string> request = new ManageRequestData<string>()
                {
                    Finger = SessionData.Get<string>("userPCInfoMD5"),
                    SchoolCode = AppConfigData.schoolCode
                };
                // uploadId is added to the same userId and tenant fields that CreateID sends.
                param.uploadId = uploadId;
                param.userId = LoginUserInfo.userName;
                param.tenant = AppConfigData.schoolCode;
                request.ParamData = FacadeSecurity.C2Manage(Json.ToJson(param));
                ManageResultData<string> ret = GetApiResultData<string, string>(request, "/UploadFileToOTS/GetFileUrl");
                if (ret.State != -1)
                {
                    result = ret;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("GetFileUrl", 9, ex);
            }
            return result;
        }
    }
}
