/*
 * Decides whether the user may enter an exam arrangement and which screen the client should open
 * next, returning the decision as a JSON envelope. It first asks the server whether the
 * arrangement can be answered, then works out whether live detection or plain photo-taking
 * applies, using the server reply and values kept in SessionData. When the server allows
 * answering, it starts the answer paper (the photo variant when the reply asks for photos in the
 * test). It then maps the server flags, elapsed time and photo stage onto a goWhere route,
 * attaching the paper data. Afterwards it stores the record id and arrangement id in the session
 * and, when OIM is in use, rebinds the OIM filters to the new answer-paper record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.OIM;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    /// <summary>
    /// 考试相关逻辑
    /// </summary>
    public static partial class OTSExamBusiness
    {
        /// <summary>
        /// 判断作答是否可以进行
        /// </summary>
        public static string CheckStartAnswerPaper(ParamsCheckStartAnswerPaper param)
        {
            // Pessimistic default: if no branch below replaces data, the caller is sent to "home"
            // with state 1 and the generic error message. An exception leaves status -1.
            OTSResultData<ResultCheckStartAnswerPaper> re = new OTSResultData<ResultCheckStartAnswerPaper>()
            {
                data = new ResultCheckStartAnswerPaper()
                {
                    state = 1,
                    goWhere = "home",
                    message = "获取状态发生错误"
                },
                error = "error",
                status = -1
            };
            // Stays empty unless a paper is actually started. The empty value is still written to
            // the session at the end and blocks the OIM rebinding.
            string answerPaperRecordId = "";
            try
            {
                //服务端获取是否跳转试卷入口页面  activityArrangementQualificationTest
                string resultTestDataJson = OTSExam.ActivityArrangementQualificationTest(new ParamsactivityArrangementQualificationTest()
                {
                    arrangementId = param.arrangementId,
                });
                // The envelope's data is itself a JSON string, so it is parsed twice: once for
                // status/error, once into a dynamic object whose fields are read by name below.
                var resultTestData = Json.ToObject<OTSResultData<string>>(resultTestDataJson);
                var data = Json.ToObject<dynamic>(resultTestData.data);
                // Local flag choosing live detection (true) over plain photo-taking (false). It is
                // separate from param.isFaceTest, which decides whether photos are taken at all.
                bool isFaceTest = false;
                if (resultTestData.status == 1)
                {
                    try
                    {
                        // Reading a field the reply lacks on a dynamic object throws, so the empty
                        // catch leaves the flag false in that case.
                        if (data.faceCorpuscleInTest == true)
                        {
                            isFaceTest = true;
                        }
                    }
                    catch { }
                }
                // Session values can override the server flag. Outside the client login type, a
                // checkType of "1" forces live detection. Any other value keeps the server's
                // answer.
                if (LoginTypeEntity.loginType.loginType != "client")
                {
                    string sessionChecktype = SessionData.Get<string>("checkType");
                    if (!String.IsNullOrEmpty(sessionChecktype) && sessionChecktype == "1")
                    {
                        isFaceTest = true;
                    }
                }
                else
                {
                    try
                    {
                        // For the client login type the flag is replaced outright: true only if
                        // the stored arrangement list has this arrangementId with checkType 1. If
                        // the lookup or Any throws, the catch keeps the earlier value.
                        isFaceTest = SessionData.Get<List<arrangementIdItme>>("arrangementIds").Any(p => p.arrangementId == param.arrangementId && p.checkType == 1);
                    }
                    catch
                    {

                    }
                }
                // Any status other than 1 skips all routing and only copies the server error into
                // the message.
                if (resultTestData.status == 1)
                {
                    // Zero is the only first-call flag that lets a paper be started. Other values
                    // are explained in the else branch further down.
                    if (data.answerPaperFlag == 0)
                    {
                        // The server's takePhotoInTest overwrites whatever the caller passed in
                        // param.isFaceTest. From here on, 1 means a photo exam.
                        param.isFaceTest = data.takePhotoInTest ? 1 : 0;
                        //开始作答试卷startAnswerPaper
                        string resultAnswerId = "";
                        if (param.isFaceTest == 0)
                        {
                            resultAnswerId = StartAnswerPaper(new ParamsStartAnswerPaper()
                            {
                                arrangementId = param.arrangementId,
                            });
                        }
                        else
                        {
                            resultAnswerId = StartAnswerPaperWithPhotoByClient(new ParamsStartAnswerPaperWithPhotoByClient()
                            {
                                arrangementId = param.arrangementId,
                            });
                            // Static state shared outside this method. It is set only on the photo
                            // path and is not cleared here for non-photo starts.
                            CheckList.IsCameraExam = true;
                        }
                        // The start reply has the same double-encoded shape as the first call, so
                        // it is parsed the same way.
                        var resultAnswerObj = Json.ToObject<OTSResultData<string>>(resultAnswerId);
                        var answerObj = Json.ToObject<dynamic>(resultAnswerObj.data);
                        // If the start call fails or returns no data, re.data keeps the default
                        // "home" error result. Status still ends as 1.
                        if (resultAnswerObj.status == 1 && resultAnswerObj.data != null)
                        {
                            // Captured before the flag checks, so the record id is stored and used
                            // for OIM even when a flag below sends the user home.
                            answerPaperRecordId = answerObj.answerPaperRecordId;
                            // Only the combination blocks entry. canNotEnterOverTimes == 1 alone
                            // falls through to the answerPaperFlag checks.
                            if (answerObj.canNotEnterOverTimes == 1 && answerObj.photoBeginAboveThreeTimes == true)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "人脸识别不通过次数超过三次！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 12)
                            {
                                // Unpaid is the only blocking flag with state 0, and the only one
                                // routing to "gopayment" instead of "home". Flags 1 to 9 below
                                // each map to a fixed message with state 1.
                                re.data = setResultCheckStartAnswerPaper("gopayment", "考试未支付！", 0, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 1)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "答题次数超过规定次数！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 2)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "考试未开始！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 3)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "考试已结束！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 4)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "您没有权限参加本考试！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 5)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "上次答卷评阅后，才能再次作答！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 6)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "您已通过考试！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 7)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "您的请求非法，请从正确途径进入作答！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 8)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "您的身份验证照片未上传，请上传后考试！", 1, param.isFaceTest);
                            }
                            else if (answerObj.answerPaperFlag != null && answerObj.answerPaperFlag == 9)
                            {
                                re.data = setResultCheckStartAnswerPaper("home", "考试活动已经停用！", 1, param.isFaceTest);
                            }
                            else if (param.isFaceTest == 1 && (answerObj.userFaceImageUrl == null || answerObj.userFaceImageUrl == ""))
                            {
                                // A photo exam needs a stored base photo. A null or empty
                                // userFaceImageUrl ends here before any timing check.
                                re.data = setResultCheckStartAnswerPaper("home", "基础照片不存在！", 1, param.isFaceTest);
                            }
                            else if (((int)answerObj.useTime) >= ((int)(answerObj.paperTime * 60)))
                            {
                                // Both sides are compared in whole seconds, with paperTime in
                                // minutes truncated after multiplying by 60. For example,
                                // paperTime 90 gives 5400, so useTime 5400 enters this branch. The
                                // time counts as used up only with the limit enabled and positive.
                                // With paperTime 0, useTime >= 0 still enters, but this test fails
                                // and the user is sent to start normally.
                                if (((bool)answerObj.timeLimitEnabled) && ((int)(answerObj.paperTime * 60)) > 0)
                                {
                                    // Time is up. Photo exams may still need a photo stage before
                                    // submitting, while other exams go straight to "submitExam".
                                    if (param.isFaceTest == 1)
                                    {
                                        // The routing here reads only the flags as they are: a
                                        // true photoBeginTest or photoBeginAboveThreeTimes sends
                                        // the user back to the start photo/live step. Only when
                                        // both are false are photoEndTest and the submit route
                                        // considered.
                                        if (!answerObj.photoBeginTest)
                                        {
                                            if (!answerObj.photoBeginAboveThreeTimes)
                                            {
                                                //判断当前检测阶段
                                                if (answerObj.photoEndTest)
                                                {
                                                    // Live detection and plain photo-taking use parallel
                                                    // route names ("endLiveTest" versus "endTakePhoto").
                                                    // The same split recurs for the start routes
                                                    // throughout this method.
                                                    if (isFaceTest)
                                                    {
                                                        re.data = setResultCheckStartAnswerPaper("endLiveTest", "活体检测结束", 0, param.isFaceTest);
                                                    }
                                                    else
                                                    {
                                                        re.data = setResultCheckStartAnswerPaper("endTakePhoto", "结束拍照", 0, param.isFaceTest);
                                                    }

                                                    // paperData is set after the result object is
                                                    // replaced, so it must follow every
                                                    // setResultCheckStartAnswerPaper call. The same
                                                    // order is repeated in each branch.
                                                    re.data.paperData = creatAnswer(answerObj);
                                                }
                                                else
                                                {
                                                    // This is the only call that passes something other
                                                    // than param.isFaceTest in the last argument. We are
                                                    // already inside param.isFaceTest == 1, so events is
                                                    // 2 with live detection and 1 without.
                                                    int events = 1;//拍照场次时间
                                                    if (isFaceTest && param.isFaceTest == 1)
                                                    {
                                                        events = 2;
                                                    }
                                                    re.data = setResultCheckStartAnswerPaper("submitExam", "考试结束提交试卷！", 0, events);

                                                    re.data.paperData = creatAnswer(answerObj);
                                                }
                                            }
                                            else
                                            {
                                                if (isFaceTest)
                                                {
                                                    re.data = setResultCheckStartAnswerPaper("startLiveTest", "开始活体检测", 0, param.isFaceTest);
                                                }
                                                else
                                                {
                                                    re.data = setResultCheckStartAnswerPaper("startTakePhoto", "开始拍照", 0, param.isFaceTest);
                                                }
                                                re.data.paperData = creatAnswer(answerObj);
                                            }
                                        }
                                        else
                                        {
                                            if (isFaceTest)
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startLiveTest", "开始活体检测", 0, param.isFaceTest);
                                            }
                                            else
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startTakePhoto", "开始拍照", 0, param.isFaceTest);
                                            }
                                            re.data.paperData = creatAnswer(answerObj);
                                        }
                                    }
                                    else
                                    {
                                        // Non-photo exam with time used up: it goes straight to
                                        // submission, carrying the paper data.
                                        re.data = setResultCheckStartAnswerPaper("submitExam", "考试结束提交试卷！", 0, param.isFaceTest);
                                        re.data.paperData = creatAnswer(answerObj);
                                    }
                                }
                                else
                                {
                                    // No enforced limit (limit disabled or zero minutes). The
                                    // routing below matches the time-remaining branch further
                                    // down.
                                    if (param.isFaceTest == 1)
                                    {
                                        if (!answerObj.photoBeginTest)
                                        {
                                            if (!answerObj.photoBeginAboveThreeTimes)
                                            {
                                                // Both photo flags false means the start check is
                                                // complete, so the user goes into the exam. Live
                                                // detection gets "startLiveExam". Photo-taking picks
                                                // the "Da" route when paperDisplayForm is 1.
                                                if (isFaceTest)
                                                {
                                                    re.data = setResultCheckStartAnswerPaper("startLiveExam", "开始活体检测考试", 0, param.isFaceTest);
                                                }
                                                else
                                                {
                                                    //判断是不是大作业
                                                    if (data.paperDisplayForm == 1)
                                                    {
                                                        // paperDisplayForm comes from the first
                                                        // (qualification) reply, not from the start reply
                                                        // held in answerObj.
                                                        re.data = setResultCheckStartAnswerPaper("startPhotoExamDa", "开始大作业考试！", 0, param.isFaceTest);
                                                    }
                                                    else
                                                    {
                                                        //开始考试startExam
                                                        re.data = setResultCheckStartAnswerPaper("startPhotoExam", "开始考试！", 0, param.isFaceTest);
                                                    }
                                                }
                                                re.data.paperData = creatAnswer(answerObj);
                                            }
                                            else
                                            {
                                                if (isFaceTest)
                                                {
                                                    re.data = setResultCheckStartAnswerPaper("startLiveTest", "开始活体检测", 0, param.isFaceTest);
                                                }
                                                else
                                                {
                                                    re.data = setResultCheckStartAnswerPaper("startTakePhoto", "开始拍照", 0, param.isFaceTest);
                                                }
                                                re.data.paperData = creatAnswer(answerObj);
                                            }
                                        }
                                        else
                                        {
                                            if (isFaceTest)
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startLiveTest", "开始活体检测", 0, param.isFaceTest);
                                            }
                                            else
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startTakePhoto", "开始拍照", 0, param.isFaceTest);
                                            }
                                            re.data.paperData = creatAnswer(answerObj);

                                        }
                                    }
                                    else
                                    {
                                        // Non-photo exams skip every photo stage, and only
                                        // paperDisplayForm == 1 chooses between "startExamDa" and
                                        // "startExam".
                                        if (data.paperDisplayForm == 1)
                                        {
                                            re.data = setResultCheckStartAnswerPaper("startExamDa", "开始大作业考试！", 0, param.isFaceTest);
                                        }
                                        else
                                        {
                                            re.data = setResultCheckStartAnswerPaper("startExam", "开始考试！", 0, param.isFaceTest);
                                        }
                                        re.data.paperData = creatAnswer(answerObj);

                                    }
                                }
                            }
                            else
                            {
                                // Time remaining: the photo-stage routing is identical to the
                                // unlimited case above, so a change to one usually has to be
                                // mirrored in the other.
                                if (param.isFaceTest == 1)
                                {
                                    if (!answerObj.photoBeginTest)
                                    {
                                        if (!answerObj.photoBeginAboveThreeTimes)
                                        {
                                            if (isFaceTest)
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startLiveExam", "开始活体检测考试", 0, param.isFaceTest);
                                            }
                                            else
                                            {
                                                //判断是不是大作业
                                                if (data.paperDisplayForm == 1)
                                                {
                                                    re.data = setResultCheckStartAnswerPaper("startPhotoExamDa", "开始大作业考试！", 0, param.isFaceTest);
                                                }
                                                else
                                                {
                                                    //开始考试startExam
                                                    re.data = setResultCheckStartAnswerPaper("startPhotoExam", "开始考试！", 0, param.isFaceTest);
                                                }
                                            }
                                            re.data.paperData = creatAnswer(answerObj);
                                        }
                                        else
                                        {
                                            if (isFaceTest)
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startLiveTest", "开始活体检测", 0, param.isFaceTest);
                                            }
                                            else
                                            {
                                                re.data = setResultCheckStartAnswerPaper("startTakePhoto", "开始拍照", 0, param.isFaceTest);
                                            }
                                            re.data.paperData = creatAnswer(answerObj);
                                        }
                                    }
                                    else
                                    {
                                        if (isFaceTest)
                                        {
                                            re.data = setResultCheckStartAnswerPaper("startLiveTest", "开始活体检测", 0, param.isFaceTest);
                                        }
                                        else
                                        {
                                            re.data = setResultCheckStartAnswerPaper("startTakePhoto", "开始拍照", 0, param.isFaceTest);
                                        }
                                        re.data.paperData = creatAnswer(answerObj);
                                    }
                                }
                                else
                                {
                                    if (data.paperDisplayForm == 1)
                                    {
                                        re.data = setResultCheckStartAnswerPaper("startExamDa", "开始大作业考试！", 0, param.isFaceTest);
                                    }
                                    else
                                    {
                                        re.data = setResultCheckStartAnswerPaper("startExam", "开始考试！", 0, param.isFaceTest);
                                    }
                                    re.data.paperData = creatAnswer(answerObj);

                                }
                            }
                        }

                    }
                    else
                    {
                        // The first reply refused answering, so no paper is started and
                        // answerPaperRecordId stays empty. Flags 4, 7, 8, 9 and any other unlisted
                        // value keep the default "home" result with the generic error message.
                        if (data.answerPaperFlag == 1)
                        {
                            re.data = setResultCheckStartAnswerPaper("home", "作答次数超过规定次数！", 1, param.isFaceTest);
                        }
                        else if (data.answerPaperFlag == 2)
                        {
                            re.data = setResultCheckStartAnswerPaper("home", "活动未开始！", 1, param.isFaceTest);
                        }
                        else if (data.answerPaperFlag == 3)
                        {
                            re.data = setResultCheckStartAnswerPaper("home", "活动已结束！", 1, param.isFaceTest);
                        }
                        else if (data.answerPaperFlag == 5)
                        {
                            re.data = setResultCheckStartAnswerPaper("home", "评阅之后才可继续答题！", 1, param.isFaceTest);
                        }
                        else if (data.answerPaperFlag == 6)
                        {
                            re.data = setResultCheckStartAnswerPaper("home", "历史考试中考试合格后限制考试！", 1, param.isFaceTest);
                        }
                    }
                }
                else
                {
                    //获取状态发生错误
                    re.data.message = resultTestData.error;
                    // The server error only reaches the caller through message. Status is reported
                    // as 1 because the call itself completed.
                    re.status = 1;
                }

                // Reaching here means no exception. Status 1 with an empty error is returned
                // whether or not the user may proceed, so callers must read data.goWhere and
                // data.state.
                re.error = "";
                re.status = 1;
            }
            catch

            {
                // data keeps whatever was last assigned before the exception, which is the default
                // "home" result if nothing was routed yet.
                re.error = "获取状态发生异常";
                re.status = -1;
            }
            // Both keys are written on every path, including failures, replacing any earlier
            // values with this call's record id (possibly empty) and arrangement.
            SessionData.Set("answerPaperRecordId", answerPaperRecordId);
            SessionData.Set("arrangementId", param.arrangementId);
            // The record id check means a refusal on the first call never touches OIM filters.
            if (LoadOimConfig.isUseOim() && !answerPaperRecordId.IsNullOrEmpty())
            {
                try
                {
                    // All AM and APM filters configured for binding are removed first. The
                    // callback then decides whether to bind an APM filter for this record.
                    OimBusiness.RemoveFilter(LoadOimConfig.BindFilterList.Where(p => p.FilterType == OimFilterType.AM || p.FilterType == OimFilterType.APM).Select(p => p.FilterName).ToList(), () =>
                    {
                        // The callback reads re as it stands when it runs, so re must not be
                        // changed after this point.
                        if (re.status == 1)
                        {
                            // Only routes that lead into a photo/live step, the exam or an end
                            // step bind the filter. "home", "gopayment" and "submitExam" leave the
                            // filters removed.
                            if (re.data.goWhere == "startLiveTest" || re.data.goWhere == "startExam" || re.data.goWhere == "startTakePhoto" || re.data.goWhere == "startPhotoExam" || re.data.goWhere == "endLiveTest" || re.data.goWhere == "endTakePhoto" || re.data.goWhere == "startLiveExam" || re.data.goWhere == "startExamDa" || re.data.goWhere == "startPhotoExamDa")
                            {
                                OimBusiness.BindFilter(OimFilterType.APM, answerPaperRecordId);
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    //设置 OIM设备绑定失败
                    LogHelper.WriteErrorLog("CheckStartAnswerPaper.isoim()", 7, ex, re.ToJson());
                }
            }

            // The envelope is always returned as JSON, including after exceptions and OIM
            // failures, which are logged rather than rethrown.
            return re.ToJson();
        }
    }
}
