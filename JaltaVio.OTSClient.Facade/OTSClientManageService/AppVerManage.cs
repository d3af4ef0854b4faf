/*
 * Wraps three version-service calls to the management API. Each builds a ManageRequestData around
 * a typed parameter and passes it to the inherited GetApiResultData with a fixed route. A State of
 * -1 in the reply is treated as failure, and each method catches every exception, so none of them
 * throws to the caller. On failure GetUpdatePath falls back to an empty list, GetSchoolVerInfo
 * falls back to null, and SetUpdateCount drops both the reply and any error.
 */
using System;
using System.Collections.Generic;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.Api.ManageService;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using Newtonsoft.Json;
using JaltaVio.OTSClient.Model.SQLite.appLogDB;

namespace JaltaVio.OTSClient.Facade.OTSClientManageService
{
    /// <summary>
    /// web客户端 版本管理
    /// </summary>
    public class AppVerManage : ManageServiceFaceBase
    {
        /// <summary>
        /// 获取客户端的更新列表
        /// </summary>
        /// <returns></returns>
        public static List<VerGetUpdatePathResult> GetUpdatePath(VerGetUpdatePathRequest param)
        {
            //是否需要自动更新
            List<VerGetUpdatePathResult> result = new List<VerGetUpdatePathResult>();
            // The empty list created above is returned both when the server reports State -1 and
            // when any exception occurs, so callers get an empty list rather than an exception on
            // those paths.
            try
            {
                // The tenant comes from AppConfigData.schoolCode on the envelope, while param is
                // sent as the caller built it, not as a string passed through
                // FacadeSecurity.C2Manage.
                ManageRequestData<VerGetUpdatePathRequest> request
                = new ManageRequestData<VerGetUpdatePathRequest>()
                {
                    ParamData = param,
                    SchoolCode = AppConfigData.schoolCode
                };

                ManageResultData<List<VerGetUpdatePathResult>> needUpdte
                    = GetApiResultData<List<VerGetUpdatePathResult>, VerGetUpdatePathRequest>(
                        request, "/VersionApi/GetUpdatePathV2", true);

                if (needUpdte.State != -1)
                {
                    // Any State other than -1 counts as success, and ReData is handed back exactly
                    // as the server returned it.
                    return needUpdte.ReData;
                }
                else
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                return result;
            }
        }

        /// <summary>
        /// Reports a count-up for the version id verid. The reply is ignored and any exception is
        /// swallowed, so the caller gets no sign of failure.
        /// </summary>
        public static void SetUpdateCount(int verid)
        {
            try
            {
                ManageRequestData<CountUpUpdateParam> request
                    = new ManageRequestData<CountUpUpdateParam>();
                request.ParamData = new CountUpUpdateParam();
                request.ParamData.tenantCode = AppConfigData.schoolCode;
                request.ParamData.AppVersionManageID = verid;


                GetApiResultData<object, CountUpUpdateParam>(request, "/VersionApi/UpdateCountUp", true);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 学校版本信息
        /// </summary>
        /// <param name="schoolCode"></param>
        /// <param name="appIdentity"></param>
        public static SchoolVerInfoModel GetSchoolVerInfo(string schoolCode, string appIdentity)
        {
            SchoolVerInfoModel schoolVerResult = null;
            try
            {
                ManageRequestData<VerGetUpdatePathRequest> request
                    = new ManageRequestData<VerGetUpdatePathRequest>();
                request.ParamData = new VerGetUpdatePathRequest();
                // Uses the schoolCode argument rather than AppConfigData.schoolCode, and the
                // envelope's own SchoolCode is left unset.
                request.ParamData.tenantCode = schoolCode;
                request.ParamData.appIdentity = appIdentity;
                ManageResultData<SchoolVerInfoModel> needUpdte
                    = GetApiResultData<SchoolVerInfoModel, VerGetUpdatePathRequest>(
                        request, "/VersionApi/GetSchoolVerInfo", true);

                if (needUpdte.State != -1)
                {
                    schoolVerResult = needUpdte.ReData;
                }
            }
            catch (Exception ex)
            {
            }

            // Null here means either the server returned State -1 or an exception was thrown
            // during the call.
            return schoolVerResult;
        }
    }
}
