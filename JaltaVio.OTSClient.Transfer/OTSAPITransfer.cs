/*
 * Routes each request from the embedded browser page to a handler chosen by its code, and returns
 * that handler's answer as a JSON string. The payload in callData.data is cast to string and, for
 * most codes, parsed into a typed parameter object before it is passed to an access, exam,
 * payment, IME, messaging, signature or config helper. Some codes share state through SessionData,
 * such as the upload id written by one code and read by another, so those calls must come in that
 * order. A code that matches no case gets the preset error result.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business;
using JaltaVio.OTSClient.Business.CameraPlayerCode;
using JaltaVio.OTSClient.Business.LocalData;
using JaltaVio.OTSClient.Business.OIM;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Business.SchoolInfomation;
using JaltaVio.OTSClient.Business.TakePhoto;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.Api.OTSService.Payment;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Model.App.AppModel.OIM;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Linq;

namespace JaltaVio.OTSClient.Facade
{
    /// <summary>
    /// Holds a single static entry point and no instance state; the state that requests share lives
    /// in SessionData, AppConfigData and PreExamNoteEntity.
    /// </summary>
    public class OTSAPITransfer
    {
        /// <summary>
        /// 通用跨域调用
        /// </summary>
        public static string callOTS(Model.App.AppModel.WebBrowserModel.WebBrowserSentParamModel callData)
        {
            WriteGloablLogParam logParam = new WriteGloablLogParam("callOTS()");
            GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, "呼叫OTS接口");

            // Default answer with status -1 and error "error". It is returned unchanged when the
            // code matches no case, or when a case whose catch block is empty throws before it
            // assigns result.
            string result = Json.ToJson(new OTSResultData<string> { data = "", error = "error", status = -1 });

            //大写
            string key = (string)callData.data;
            // Because the code is upper-cased, "login", "Login" and "LOGIN" all reach the same
            // case. A null code makes ToUpper throw before any case runs. key holds the JSON
            // payload text, not a lookup key.
            string value = callData.code.ToUpper();

            GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, "CallData Code:" + value);
            switch (value)
            {
                // Cases that wrap the call in Json.ToJson get an object back from their helper and
                // serialize it here. Cases that assign the call directly get a string their helper
                // has already formatted.
                case "LOGIN":
                    result = Json.ToJson(OTSAccessManagementBusiness.login(Json.ToObject<ParamsOTSUserLogin>(key)));
                    break;
                case "CLIENTCHECKLOGIN":
                    result = Json.ToJson(OTSAccessManagementBusiness.clientCheckLogin());
                    break;
                case "GETLOCALSTUDENTSIMPLEINFORMATION":
                    result = OTSAccessManagement.GetLocalStudentSimpleInformation();
                    break;
                case "GETSTUDENTSIMPLEINFORMATION":
                    result = OTSAccessManagement.GetStudentSimpleInformation(Json.ToObject<ParamsStudentId>(key));
                    break;
                case "GETSCHOOLINFO":
                    result = Json.ToJson(OTSManageGetSchoolInfo.GetSchoolInfo());
                    break;
                case "CHECKCODE":
                    result = Json.ToJson(OTSAccessManagement.checkCode());
                    break;
                case "USERFPSETTINGS":
                    result = OTSConfig.UserFPSettings();
                    break;
                case "QUERYACTIVITYTYPELISTBYSTUDENTIDANDCOURSECODE":
                    result = OTSConfig.QueryActivityTypeListByStudentIdAndCourseCode(Json.ToObject<ParamsQueryActivityTypeListByStudentIdAndCourseCode>(key));
                    break;
                case "QUERYSTUDENTARRANGEMENTLISTBYTYPEIDANDCOURSECODE":
                    result = OTSExamBusiness.QueryStudentArrangementListByTypeIdAndCoursecode(Json.ToObject<ParamsQueryStudentArrangementListByTypeIdAndCoursecode>(key));
                    break;
                case "STARTANSWERPAPER":
                    // Returns whatever string was stored earlier under "StartAnswerPaper" and
                    // ignores the payload. The WithPhoto case below works the same way with its
                    // own key.
                    result = (string)SessionData.Get<string>("StartAnswerPaper");
                    break;
                case "STARTANSWERPAPERWITHPHOTO":
                    result = (string)SessionData.Get<string>("StartAnswerPaperWithPhoto");
                    break;
                case "FACECOMPARE":
                    result = OTSExam.FaceCompare(Json.ToObject<ParamsFaceCompare>(key));
                    break;
                case "TAKEPHOTOFACECOMPARE":
                    result = ExamTakePhoto.TakePhotoFaceCompare(Json.ToObject<ParamsFaceCompare>(key));
                    break;
                case "RESETANSWERPAPERSTARTTIME":
                    result = OTSExamBusiness.ResetAnswerPaperStartTime(Json.ToObject<ParamsResetAnswerPaperStartTime>(key));
                    break;
                case "TEMPSAVEANSWERPAPER":
                    //在线时暂存试卷到服务器
                    result = OTSExamBusiness.TempSaveAnswerPaper(Json.ToObject<ParamsTempSaveAnswerPaper>(key), 0);
                    break;
                case "SUBMITANSWERPAPER":
                    result = OTSExam.SubmitAnswerPaper(Json.ToObject<ParamsSubmitAnswerPaper>(key));
                    break;
                case "QUERYANSWERPAPERDETAILS":
                    result = OTSExam.QueryAnswerPaperDetails(Json.ToObject<ParamsQueryAnswerPaperDetails>(key));
                    break;
                case "QUERYARRANGEMENTSTATISTICSSTUDENTLIST":
                    result = OTSExam.QueryArrangementStatisticsStudentList(Json.ToObject<ParamsQueryArrangementStatisticsStudentList>(key));
                    break;
                case "QUERYCORRECTIONTYPEBYCONDITION":
                    result = OTSExam.QueryCorrectionTypeByCondition(Json.ToObject<ParamsQueryCorrectionTypeByCondition>(key));
                    break;
                case "GETSCHOOLCODE":
                    // Only the lower-cased school code is returned, with status 1. A null
                    // schoolCode makes ToLower throw, and that exception is not caught here.
                    result = Json.ToJson(new OTSResultData<string> { data = AppConfigData.schoolCode.ToLower(), error = "", status = 1 });
                    break;
                case "GETSCHOOLLOGO":
                    OTSResultData<string> GETSCHOOLLOGO_result = new OTSResultData<string>();
                    // The placeholders take the host and the lower-cased school code, so host H
                    // and code ABC give H/Files/abc/Logo/logo.png.
                    GETSCHOOLLOGO_result.data = "{0}/Files/{1}/Logo/logo.png".StrFormat(AppConfigData.otsClientServerHost, AppConfigData.schoolCode.ToLower());
                    GETSCHOOLLOGO_result.error = "";
                    GETSCHOOLLOGO_result.status = 1;
                    result = Json.ToJson(GETSCHOOLLOGO_result);
                    break;
                case "GETISCLIENTLOGIN":
                    // bool.ToString gives "True" or "False", and lower-casing turns it into "true"
                    // or "false" for the page to read.
                    result = Json.ToJson(new OTSResultData<string> { data = AppConfigData.ClientStartParm.isClientLogin.ToString().ToLower(), error = "", status = 1 });
                    break;
                case "ACTIVITYARRANGEMENTQUALIFICATIONTEST":
                    result = OTSExam.ActivityArrangementQualificationTest(Json.ToObject<ParamsactivityArrangementQualificationTest>(key));
                    break;
                case "CHECKSTARTANSWERPAPER":
                    //在线开启考试
                    result = OTSExamBusiness.CheckStartAnswerPaperNew2(Json.ToObject<ParamsCheckStartAnswerPaper>(key));
                    break;

                case "UPLOADIMAGEFILE":
                    // Only fileNameBase64 from the parsed UploadFile is passed on. The other
                    // fields of that model are not used here.
                    result = OTSExam.UploadFileToServer(Json.ToObject<UploadFile>(key).fileNameBase64);
                    break;
                case "GETPREEXAMNOTE":
                    // Setting status to 1 changes the shared preExamNote object, so the change
                    // stays for later calls. An empty examNote leaves whatever status it already
                    // held.
                    if (PreExamNoteEntity.preExamNote.data.examNote!="")
                    {
                        PreExamNoteEntity.preExamNote.status = 1;
                    }
                    result = Json.ToJson(PreExamNoteEntity.preExamNote);
                    break;
                case "GETNOTEDATA":
                    try
                    {
                        // The payload is the note type as text, so "2" selects the first note
                        // whose type is 2. If no note matches, FirstOrDefault yields null and that
                        // null is serialized. A non-numeric payload throws, and the empty catch
                        // leaves the default error result.
                        int type = Convert.ToInt32(key);
                        result=Json.ToJson(PreExamNoteEntity.preExamNotes.data.FirstOrDefault(x=>x.type==type));
                    }
                    catch(System.Exception)
                    {

                    }
                    break;
                case "OTSCLIENTCREATEUPLOADID":
                    // ReData is stored under "uploadId" so that OTSCLIENTGETFILEURL can read it
                    // later as a Guid. This code must therefore run before that one.
                    var uploadId = OTSClientManageService.OTSUploadPicToOTS.CreateID();
                    SessionData.Set("uploadId", uploadId.ReData);
                    result=Json.ToJson(uploadId);
                    break;
                case "OTSCLIENTGETFILEURL":
                    // Reads the Guid stored by OTSCLIENTCREATEUPLOADID and asks for the file URL
                    // tied to that upload.
                    result=Json.ToJson(OTSClientManageService.OTSUploadPicToOTS.GetFileUrl(SessionData.Get<Guid>("uploadId")));
                    break;
                case "GETCORPUSCLECODEBYCLIENT":
                    result=OTSExam.GetCorpuscleCodeByClient();
                    break;
                case "FACECORPUSCLEBYCLIENT":
                    result=OTSExam.FaceCorpuscleByClient();
                    break;
                case "GETPAYMENTBILL":
                    result = OTSPayment.GetPaymentBill(Json.ToObject<ParamsGetPaymentBill>(key));
                    break;
                case "GETPAYMENTQR":
                    result=OTSPaymentBusiness.GetPaymentQr(Json.ToObject<ParamsQrPaymentBill>(key));
                    break;
                case "GETPAYMENTRESULT":
                    result = OTSPayment.GetPaymentResult(Json.ToObject<ParamsPaymentOrder>(key));
                    break;
                case "QUERYSTUDENTPAYMENTTESTACTIVITYBYCONDITIONS":
                    result = OTSPayment.QueryStudentPaymentTestActivityByConditions(Json.ToObject<ParamsQueryStudentPaymentTestActivityByConditions>(key));
                    break;
                case "QUERYSTUDENTPAYMENTBILLBYCONDITIONS":
                    result = OTSPayment.QueryStudentPaymentBillByConditions(Json.ToObject<ParamsQueryStudentPaymentBillByConditions>(key));
                    break;
                case "MENUFUNCTION":
                    // menu is created outside the try, so an exception while filling it is logged
                    // and the page still gets status 1 with the values menu held at that moment.
                    MenuFunModel menu = new MenuFunModel();
                    try
                    {
                        string schoolCode = AppConfigData.schoolCode.ToLower();
                        // Falls back to false when no IsOpenPayment setting is present.
                        menu.isOpenPay = SessionConfigInfoData.Get<bool>("IsOpenPayment", false);
                        menu.isOpenMessage=LoadOimConfig.isUseOim();
                    }
                    catch(System.Exception ex)
                    {
                        LogHelper.WriteErrorLog("MENUFUNCTION", 8, ex);
                    }
                    // data carries menu as a JSON string inside the outer JSON, so the page parses
                    // twice: first the wrapper, then data. The IME list and OIM cases below nest
                    // their data the same way.
                    result =Json.ToJson( new OTSResultData<string> { data = Json.ToJson(menu), error = "",status=1});
                    break;
                case "IMELIST":
                    try
                    {
                        // In each IME case, a failure returns status -1 with an empty error text
                        // and logs the exception, so the page sees only the status change.
                        result = Json.ToJson(new OTSResultData<string> { data = Json.ToJson(IMEHelper.GetIMEList()), error = "", status = 1 });
                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "", status = -1 });
                        LogHelper.WriteErrorLog("IMEHelper.GetIMEList", 8, ex);
                    }
                    break;
                case "ONEKEYSETENCN":
                    try
                    {
                        IMEHelper.OneKeySetENCN();
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "", status = 1 });
                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "", status = -1 });
                        LogHelper.WriteErrorLog("IMEHelper.OneKeySetENCN", 8, ex);
                    }
                    break;
                case "SETIME":
                    try
                    {
                        // The payload is parsed as a JSON string value, so the IME name must
                        // arrive quoted, as in "\"name\"", before it reaches SetIme.
                        IMEHelper.SetIme(Json.ToObject<string>(key));
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "", status = 1 });
                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "", status = -1 });
                        LogHelper.WriteErrorLog("IMEHelper.SetIme:"+key, 8, ex);
                    }
                    break;
                case "GETIMENAME":
                    try
                    {
                        // GetIMEName is read as a property, not called, and any exception it
                        // throws is caught below.
                        result = Json.ToJson(new OTSResultData<string> { data = IMEHelper.GetIMEName, error = "", status = 1 });
                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "", status = -1 });
                        LogHelper.WriteErrorLog("IMEHelper.GetIMEName:"+key, 8, ex);
                    }
                    break;
                case "GETVIDEOLIST":
                    try
                    {
                        // Echoes the payload back as data with status 1; nothing is looked up
                        // here. GETSOUNDDEVICESLIST below does the same.
                        result = Json.ToJson(new OTSResultData<string> { data = (key), error = "", status = 1 });
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case "OIMMESSAGELIST":
                    try
                    {
                        // The payload is parsed into OimGetMessageListParamModel. On failure the
                        // page gets status -1 with a fixed error text, and the payload is logged
                        // with the exception.
                        result = Json.ToJson(new OTSResultData<string> { data = Json.ToJson(OimBusiness.GetMessageList(Json.ToObject<OimGetMessageListParamModel>(key))), error = "", status = 1 });
                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "获取列表发生错误", status = -1 });
                        LogHelper.WriteErrorLog("OIMMESSAGELIST:"+key, 8, ex);
                    }
                    break;
                case "OIMMESSAGEISREAD":
                    try
                    {
                        // Marks a message as read, and the helper's answer is nested as JSON in
                        // data.
                        result = Json.ToJson(new OTSResultData<string> { data = Json.ToJson(OimBusiness.MessageIsRead(Json.ToObject<OimReadMessageParamModel>(key))), error = "" ,status=1});
                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "标记已读错误", status = -1 });
                        LogHelper.WriteErrorLog("OIMMESSAGELIST:"+key, 8, ex);
                    }
                    break;
                case "CLIENTSTART":
                    try
                    {
                        // Serializes the whole ClientStartParm into data, so the page receives
                        // every start setting, isClientLogin among them.
                        result = Json.ToJson(new OTSResultData<string> { data = Json.ToJson(AppConfigData.ClientStartParm), error = "", status = 1 });

                    }
                    catch (Exception ex)
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = "", error = "获取登录方式状态出错", status = -1 });
                        LogHelper.WriteErrorLog("CLIENTSTART:"+key, 8, ex);
                    }
                    break;
                case "GETCONFIGDATA":
                    // Reads a config value named by the KeyValueModel payload. The two session
                    // cases below set and get values through WebSessionData with the same payload
                    // shape.
                    result = WebConfigData.GetConfigData(Json.ToObject<KeyValueModel>(key));
                    break;
                case "SETSESSIONDATA":
                    result = WebSessionData.SetSessionData(Json.ToObject<KeyValueModel>(key));
                    break;
                case "GETSESSIONDATA":
                    result = WebSessionData.GetSessionData(Json.ToObject<KeyValueModel>(key));
                    break;
                case "GETCHECKDATA":
                    // GETCHECKDATA and CREATECHECKDATAQR pass the raw payload text on.
                    // CREATECHECKDATA first parses it into a FaceCheckUserData.
                    result = Json.ToJson(FackCheckBusiness.GetCheckData(key));
                    break;
                case "CREATECHECKDATA":
                    result = Json.ToJson(FackCheckBusiness.CreateCheckData(Json.ToObject< FaceCheckUserData>(key)));
                    break;
                case "CREATECHECKDATAQR":
                    result = Json.ToJson(FackCheckBusiness.CreateCheckDataQR(key));
                    break;
                case "GETOEEQR":
                    result = OTSOeeBusiness.GetOeeQr(Json.ToObject<OeeQrParamModel>(key));
                    break;
                case "GETOEENOWSTATE":
                    result = OTSOeeBusiness.GetOeeNowState(Json.ToObject<OeeCheckStateParamModel>(key));
                    break;
                case "GETSTUDENTCOMMITMENTSIGNATUREQRCODE":
                    result = OTSStudentCommitment.GetStudentCommitmentSignatureQRCode(Json.ToObject<ParamsGetStudentCommitmentSignatureQRCode>(key));
                    break;
                case "SAVESTUDENTCOMMITMENTSIGNATURE":
                    result = OTSStudentCommitment.SaveStudentCommitmentSignature(Json.ToObject<ParamsSaveStudentCommitmentSignature>(key));
                    break;
                case "CHECKSTUDENTCOMMITMENTSIGNATURE":
                    result = OTSStudentCommitment.CheckStudentCommitmentSignature(Json.ToObject<ParamsCheckStudentCommitmentSignature>(key));
                    break;
                case "GETSOUNDDEVICESLIST":
                    try
                    {
                        result = Json.ToJson(new OTSResultData<string> { data = (key), error = "", status = 1 });
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case "STOPRECORDERVOICE":
                    try
                    {
                        // Returns the payload itself as the result, with no wrapper.
                        // REUPLOADVOICEFILE below does the same.
                        result=key;
                    }
                    catch(Exception)
                    {

                    }
                    break;
                case "REUPLOADVOICEFILE":
                    try
                    {
                        result = key;
                    }
                    catch (Exception)
                    {

                    }
                    break;
                case "GETSTUDENTVIDEOANDAUDIOPLAYBACKTIMES":
                    try
                    {
                        // If parsing or the lookup throws, the empty catch leaves the default
                        // error result.
                        result = OTSSaveSrContent.GetStudentVideoAndAudioPlaybackTimes(Json.ToObject<OTSValidateVideoAndAudioTimesParamModel>(key));
                    }
                    catch(Exception)
                    {

                    }
                    break;
            }
            // The page gets either the handler's answer or the preset error result set at the
            // start.
            return result;
        }
    }
}
