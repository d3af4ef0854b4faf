/*
 * Decides where the client goes when a candidate enters an exam arrangement, and returns that
 * decision as a serialized JSON envelope. The service is first asked whether the arrangement may
 * be entered, and its answer is combined with session data about login type and check type to
 * decide whether liveness checking applies. If entry is allowed, an answer paper is started with
 * or without photo, and the route is picked from the refusal flag, the elapsed time, the photo
 * flags and the display form. The route carries the paper built by creatAnswer. The answer-paper
 * record id is then written to the session, and when OIM is enabled AM/APM filters are removed and
 * an APM filter may be bound to that record.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JaltaVio.OTSClient.Business.OIM;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.AppData;
using System.Security.Permissions;

#endregion

#region 业务接口

//业务接口，包括考试计划、考试状态获取等

namespace JaltaVio.OTSClient.Business.OTSApi
{
    public static partial class OTSExamBusiness
    {

        /// <summary>
        ///     检查是否有正在进入的考试
        ///     有更新时使用这个
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string CheckStartAnswerPaperNew2(ParamsCheckStartAnswerPaper param)
        {
            // Default result, used for any path that assigns nothing: route home with an error
            // message and status -1. Paths that finish without throwing still overwrite status to
            // 1 at the end, so a caller can get status 1 together with this default home route and
            // message.
            var re = new OTSResultData<ResultCheckStartAnswerPaper>
            {
                data = new ResultCheckStartAnswerPaper
                {
                    goWhere = "home",
                    message = "获取状态发生错误",
                    state = 1
                },
                error = "error",
                status = -1
            };

            // Stays empty unless a paper was started successfully. It is written to the session
            // after the try block in every case, so a refused or failed check replaces any record
            // id stored there earlier.
            string answerPaperRecordId = "";

            // Any exception in the whole decision, including invalid casts on dynamic fields that
            // are missing or null, lands in the catch below with status -1. Whatever re.data was
            // assigned before the throw is kept.
            try
            {
                // Only the arrangement id is sent. The server's answer decides both whether entry
                // is allowed (answerPaperFlag) and which liveness and display options apply.
                var acta = new ParamsactivityArrangementQualificationTest
                {
                    arrangementId = param.arrangementId
                };

                // Returns a JSON envelope whose data member is itself a JSON string, so it is
                // parsed twice: once into the envelope and once into a dynamic object.
                var wr = OTSExam.ActivityArrangementQualificationTest(acta);

                var checkpass = Json.ToObject<OTSResultData<string>>(wr);
                dynamic passObj = Json.ToObject<dynamic>(checkpass.data);

                //是否进行了合格性检测
                bool isQualificationTest = false;
                // The liveness flag is only read from a successful response. A failed response
                // leaves isQualificationTest false until the session checks below run.
                if (checkpass.status == 1)
                {
                    // If reading faceCorpuscleInTest throws, the exception is swallowed and the
                    // flag stays false rather than failing the whole check.
                    try
                    {
                        if (passObj.faceCorpuscleInTest == true)
                        {
                            isQualificationTest = true;
                        }
                    }
                    catch
                    {
                    }
                }


                //是否需要人脸拍照
                if (LoginTypeEntity.loginType.loginType != "client")
                {
                    // For non-client logins, a session checkType of "1" forces isQualificationTest
                    // to true whatever the server said. Any other value, or none, leaves the
                    // server's answer in place.
                    string checkType = SessionData.Get<string>("checkType");
                    if (!checkType.IsNullOrEmpty() && checkType == "1")
                    {
                        //不需要拍照
                        isQualificationTest = true;
                    }
                }
                else
                {
                    try
                    {
                        if (!isQualificationTest)
                        {
                            // For client logins, the flag can only be turned on here, never off.
                            // It becomes true if any cached arrangement entry with this id has
                            // checkType 1. A session list that can't be read throws inside the try
                            // and leaves the value unchanged.
                            isQualificationTest = SessionData.Get<List<arrangementIdItme>>("arrangementIds").Any(p => p.arrangementId == param.arrangementId && p.checkType == 1);
                        }
                    }
                    catch { }
                }



                // When the qualification call fails, the else branch copies its error into the
                // default data's message. The route stays home.
                if (checkpass.status == 1)
                {
                    // A flag of 0 means the paper may be started. Every other flag is handled by
                    // the message table in the else branch below.
                    if (passObj.answerPaperFlag == 0)
                    {
                        // Overwrites isFaceTest on the caller's param object from takePhotoInTest.
                        // Every later face-test decision reads this value. A null takePhotoInTest
                        // makes the cast throw, which gives status -1.
                        param.isFaceTest = (bool)passObj.takePhotoInTest ? 1 : 0;
                        string examInfo = "";

                        if (param.isFaceTest == 0)
                        {
                            // Without an in-test photo, the plain start call is used. Both calls
                            // return the same envelope shape, parsed below.
                            examInfo = StartAnswerPaper(new ParamsStartAnswerPaper { arrangementId = param.arrangementId });
                        }
                        else
                        {
                            examInfo = StartAnswerPaperWithPhotoByClient(new ParamsStartAnswerPaperWithPhotoByClient { arrangementId = param.arrangementId });
                            // IsCameraExam is only ever set to true here. This method never resets
                            // it for a later non-photo exam.
                            CheckList.IsCameraExam = true;
                        }

                        // A start call whose status is not 1, or whose data is null, assigns
                        // nothing to re.data. It ends with the default home route and error
                        // message, but with status 1.
                        var examInfoResult = Json.ToObject<OTSResultData<string>>(examInfo);
                        dynamic info = Json.ToObject<dynamic>(examInfoResult.data);

                        if (examInfoResult.status == 1 && examInfoResult.data != null)
                        {

                            // Captured before the refusal flags are examined. Refused starts
                            // (flags 1–9 and 12) therefore still store this record id in the
                            // session and still enter the OIM block below.
                            answerPaperRecordId = info.answerPaperRecordId;

                            //判断考试类型
                            if (info.answerPaperFlag != null && info.answerPaperFlag == 12)
                            {
                                // The flags are tested in order. Flag 12 is the only refusal
                                // routed home with action navigation; flags 1–9 route to end with
                                // home navigation. Any other flag value falls through to the
                                // base-photo check and then to the start logic.
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.home, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.action, "考试未支付");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 1)
                            {
                                //不能参加
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "答题次数超过规定次数");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 2)
                            {
                                //不能参加
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "考试未开始");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 3)
                            {
                                //不能参加
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "考试已结束");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 4)
                            {
                                //不能参加
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "您没有权限参加本考试");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 5)
                            {
                                // Flags 5–9 differ only in the message shown; each one ends the
                                // attempt the same way.
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "上次答卷评阅后，才能再次作答");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 6)
                            {
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "您已通过考试");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 7)
                            {
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "您的请求非法，请从正确途径进入作答");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 8)
                            {
                                //照片不存在
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "您的身份验证照片未上传，请上传后考试");
                            }
                            else if (info.answerPaperFlag != null && info.answerPaperFlag == 9)
                            {
                                //活动被屏蔽了
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "考试活动已经停用");
                            }
                            else if (param.isFaceTest == 1 && (info.userFaceImageUrl == null || info.userFaceImageUrl == ""))
                            {
                                //基础照没找到
                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "基础照片不存在");
                            }
                            else
                            {
                                // The start check type is derived once and reused by every route
                                // below. Photo exam plus liveness gives clientCheckOk, photo exam
                                // alone gives isPhotoTest, and no photo exam gives noPhotoTest.
                                enumExamCheckType stratExamCheckType;

                                if (param.isFaceTest == 1)
                                {
                                    if (isQualificationTest)
                                    {
                                        stratExamCheckType = enumExamCheckType.clientCheckOk;
                                    }
                                    else
                                    {
                                        stratExamCheckType = enumExamCheckType.isPhotoTest;
                                    }
                                }
                                else
                                {
                                    stratExamCheckType = enumExamCheckType.noPhotoTest;
                                }

                                // The cast to int happens through the dynamic binder, so a missing
                                // or non-numeric useTime throws. The outer catch then reports
                                // status -1.
                                int useTime = info.useTime;
                                // paperTime is in minutes and useTime in seconds. For example,
                                // paperTime 90 gives 5400, so a useTime of 5400 or more counts as
                                // time used up. With paperTime 0, paperSeconds is 0, so this
                                // comparison is always true. The positive-length test below then
                                // sends such exams to the same start routes as the not-ended case.
                                int paperSeconds = info.paperTime * 60;

                                //判断时间是否结束
                                if (useTime >= paperSeconds)
                                {
                                    // Only an enabled time limit with a positive length counts as
                                    // truly over. Otherwise control takes the branches after it,
                                    // which repeat the not-ended routing below; a change to one
                                    // copy must be made to both.
                                    if ((bool)info.timeLimitEnabled && paperSeconds > 0)
                                    {
                                        if (param.isFaceTest == 1)
                                        {
                                            // With both begin-photo flags false, the exam goes
                                            // either to the end photo or liveness page, if
                                            // photoEndTest is set, or straight to submission. If
                                            // either begin flag is true, the begin photo or
                                            // liveness page comes first.
                                            if (!(bool)info.photoBeginTest && !(bool)info.photoBeginAboveThreeTimes)
                                            {
                                                if ((bool)info.photoEndTest)
                                                {
                                                    //返回到拍照页面
                                                    if (isQualificationTest)
                                                    {
                                                        re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckEnd, enumExamType.game, stratExamCheckType, enumNavType.action, "活体检测结束");
                                                    }
                                                    else
                                                    {
                                                        re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckEnd, enumExamType.game, stratExamCheckType, enumNavType.action, "结束拍照");
                                                    }
                                                }
                                                else
                                                {
                                                    re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.timesUp, enumExamType.none, stratExamCheckType, enumNavType.action, "考试结束提交试卷");
                                                }
                                            }
                                            else
                                            {
                                                if (isQualificationTest)
                                                {
                                                    re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckTest, enumExamType.game, stratExamCheckType, enumNavType.action, "开始活体检测");
                                                }
                                                else
                                                {
                                                    re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckTest, enumExamType.game, stratExamCheckType, enumNavType.action, "开始拍照");
                                                }
                                            }
                                            // creatAnswer runs after re.data has been replaced. If
                                            // it throws, the new route is kept but status becomes
                                            // -1.
                                            re.data.paperData = OTSExamBusiness.creatAnswer(info);
                                        }
                                        else
                                        {
                                            // For non-photo exams whose time is up, the route goes
                                            // straight to submission, carrying the paper data so
                                            // it can be submitted.
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.timesUp, enumExamType.none, stratExamCheckType, enumNavType.action, "考试结束提交试卷");
                                            re.data.paperData = OTSExamBusiness.creatAnswer(info);
                                        }
                                    }
                                    else if (param.isFaceTest == 1)
                                    {
                                        if (!(bool)info.photoBeginTest && !(bool)info.photoBeginAboveThreeTimes)
                                        {
                                            if (isQualificationTest)
                                            {
                                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.game, stratExamCheckType, enumNavType.action, "开始活体检测考试");
                                            }
                                            else if (passObj.paperDisplayForm == 1)
                                            {
                                                // This overload passes photoStart as the page check
                                                // type and noPhotoTest for both start and end check
                                                // types. It does not use stratExamCheckType, which
                                                // here would be isPhotoTest.
                                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.photoExamTest, enumExamPageCheckType.photoStart, enumExamCheckType.noPhotoTest, enumExamCheckType.noPhotoTest, enumNavType.action, "开始大作业考试");
                                            }
                                            else
                                            {
                                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.game, stratExamCheckType, enumNavType.action, "开始考试");
                                            }
                                        }
                                        else
                                        {
                                            if (isQualificationTest)
                                            {
                                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckTest, enumExamType.game, stratExamCheckType, enumNavType.action, "开始活体检测");
                                            }
                                            else
                                            {
                                                re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckTest, enumExamType.game, stratExamCheckType, enumNavType.action, "开始拍照");
                                            }
                                        }
                                        re.data.paperData = OTSExamBusiness.creatAnswer(info);
                                    }
                                    else
                                    {
                                        // paperDisplayForm comes from the qualification response
                                        // (passObj), not from the start response. A value of 1
                                        // selects the photoExamTest exam type; every other value
                                        // selects game.
                                        if (passObj.paperDisplayForm == 1)
                                        {
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.photoExamTest, stratExamCheckType, enumNavType.action, "开始大作业考试");
                                        }
                                        else
                                        {
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.game, stratExamCheckType, enumNavType.action, "开始考试");
                                        }
                                        re.data.paperData = OTSExamBusiness.creatAnswer(info);
                                    }
                                }
                                else if (param.isFaceTest == 1)
                                {
                                    // Same routing as the no-time-limit face branch above: both
                                    // begin-photo flags false means start the exam, otherwise go
                                    // to the begin photo or liveness page first.
                                    if (!(bool)info.photoBeginTest && !(bool)info.photoBeginAboveThreeTimes)
                                    {
                                        if (isQualificationTest)
                                        {
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.game, stratExamCheckType, enumNavType.action, "开始活体检测考试");
                                        }
                                        else if (passObj.paperDisplayForm == 1)
                                        {
                                            // Same overload as above: noPhotoTest replaces
                                            // stratExamCheckType for both check types.
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.photoExamTest, enumExamPageCheckType.photoStart, enumExamCheckType.noPhotoTest, enumExamCheckType.noPhotoTest, enumNavType.action, "开始大作业考试");
                                        }
                                        else
                                        {
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.game, stratExamCheckType, enumNavType.action, "开始考试");
                                        }
                                    }
                                    else
                                    {
                                        //返回到拍照页面
                                        if (isQualificationTest)
                                        {
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckTest, enumExamType.game, stratExamCheckType, enumNavType.action, "开始活体检测");
                                        }
                                        else
                                        {
                                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.livenessCheckTest, enumExamType.game, stratExamCheckType, enumNavType.action, "开始拍照");
                                        }
                                    }
                                    re.data.paperData = OTSExamBusiness.creatAnswer(info);
                                }
                                else
                                {
                                    // Ordinary non-photo start. It is the only path where
                                    // stratExamCheckType is always noPhotoTest.
                                    if (passObj.paperDisplayForm == 1)
                                    {
                                        re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.photoExamTest, stratExamCheckType, enumNavType.action, "开始大作业考试");
                                    }
                                    else
                                    {
                                        re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.examing, enumExamType.game, stratExamCheckType, enumNavType.action, "开始考试");
                                    }
                                    re.data.paperData = OTSExamBusiness.creatAnswer(info);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (passObj.answerPaperFlag == 1)
                        {
                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "作答次数超过规定次数");
                        }
                        else if (passObj.answerPaperFlag == 2)
                        {
                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "活动未开始");
                        }
                        else if (passObj.answerPaperFlag == 3)
                        {
                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "活动已结束");
                        }
                        else if (passObj.answerPaperFlag == 5)
                        {
                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "评阅之后才可继续答题");
                        }
                        else if (passObj.answerPaperFlag == 6)
                        {
                            re.data = setResultCheckStartAnswerPaperNew(enumGoWhere.end, enumExamType.none, enumExamCheckType.noPhotoTest, enumNavType.home, "历史考试中考试合格后限制考试");
                        }
                    }
                }
                else
                {
                    // The route stays at the default home. Only the message changes, to the
                    // server's error text.
                    re.data.message = checkpass.error;
                    re.status = 1;
                }



                // Reached by every path that did not throw, including refusals and failed start
                // calls, so status 1 here only means that no exception occurred.
                re.error = "";
                re.status = 1;

            }
            catch
            {
                // The message in data is not changed here. The caller sees status -1 with
                // whichever route had been assigned before the exception.
                re.error = "获取状态发生异常";
                re.status = -1;
            }
            //错做纪录id保存到Session
            SessionData.Set("answerPaperRecordId", answerPaperRecordId);

            //绑定滤镜
            if (LoadOimConfig.isUseOim() && !answerPaperRecordId.IsNullOrEmpty())
            {
                // Runs only when OIM is enabled and a record id exists, which includes refused
                // starts because the id is captured before the flags are checked. Exceptions are
                // logged and do not change the returned result.
                try
                {
                    // The callback passed to RemoveFilter captures re and answerPaperRecordId. It
                    // binds an APM filter for this record only when status is 1 and the route is
                    // examing, or when either photo check type on the result differs from
                    // noPhotoTest. A normal non-photo start routes to examing and so binds.
                    OimBusiness.RemoveFilter(LoadOimConfig.BindFilterList.
                        Where(p => p.FilterType == OimFilterType.AM || p.FilterType == OimFilterType.APM).
                        Select(p => p.FilterName).ToList(), () =>
                    {
                        //状态反馈正常
                        if (re.status == 1)
                        {
                            if (
                                (re.data.examGoWhere == enumGoWhere.examing) ||
                                 (re.data.stratExamCheckType != enumExamCheckType.noPhotoTest) ||
                                (re.data.endExamCheckType != enumExamCheckType.noPhotoTest)
                                )
                            {
                                //加载滤镜
                                OimBusiness.BindFilter(OimFilterType.APM, answerPaperRecordId);
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    // The serialized result is logged alongside the exception so the decision that
                    // was being acted on can be seen.
                    LogHelper.WriteErrorLog("CheckStartAnswerPaper.isoim()", 7, ex, Json.ToJson(re));
                }
            }

            // The envelope is returned as a JSON string, so callers must parse it again to read
            // status, error and the route in data.
            return Json.ToJson(re);

        }

    }
}

#endregion
