/*
 * Builds a randomized schedule for automatic exam photos and screens the current camera frame
 * before a face comparison. randomTakePhotoTime parses the server reply and subtracts the time and
 * photos already used. It passes what remains to getRandomTakePhotoTime, which fills
 * TakePhotoData.takePhotoMilliseconds with offsets drawn by randomTime. creatTakePhotoTime must
 * run afterwards: it sorts those offsets and turns each one into a pending TakePhotoTimeItem
 * anchored at AppConfigData.globalDateTime. All state lives in static TakePhotoData members, so
 * each new schedule replaces the last. TakePhotoFaceCompare rejects a missing, placeholder or
 * badly exposed frame before calling the face-compare service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Management;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Model;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.Api.OTSService.Exam;

namespace JaltaVio.OTSClient.Business.TakePhoto
{
    /// <summary>
    /// 考试照片业务类
    /// </summary>
    public class ExamTakePhoto
    {
        /// <summary>
        /// 10分钟
        /// </summary>
        private static int takePhoto10m = 10 * 60 * 1000;

        /// <summary>
        /// 12分钟
        /// </summary>
        private static int takePhoto12m = 12 * 60 * 1000;

        /// <summary>
        /// 15分钟
        /// </summary>
        private static int takePhoto15m = 15 * 60 * 1000;

        /// <summary>
        /// 根据考试计划初始化自动拍照的保存时间列表
        /// </summary>
        /// <param name="param"></param>
        public static void randomTakePhotoTime(string param)
        {
            WriteGloablLogParam logParam = new WriteGloablLogParam("ExamTakePhoto");
            GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.暂时的执行阶段, "StartAnswerPaperWithPhotoByClient", null);
            try
            {
                // The reply is a status wrapper whose data is itself a JSON string, hence the
                // second parse; on a non-success status nothing is changed, including isTakePhoto.
                OTSResultData<string> paramDic = Json.ToObject<OTSResultData<string>>(param);
                if (paramDic.status == (int)ApiErrorCode.Success)
                {
                    dynamic paramDic2 = Json.ToObject<dynamic>(paramDic.data);
                    // Units become milliseconds: paperTime and minimumCommitTime arrive in
                    // minutes, useTime in seconds, while autoPhotoTimes and photoInPocessTest are
                    // counts; paperTime 60 becomes 3,600,000.
                    int paperTime = (int)paramDic2.paperTime * 60 * 1000;
                    int autoPhotoTimes = (int)paramDic2.autoPhotoTimes;
                    int minimumCommitTime = (int)paramDic2.minimumCommitTime * 60 * 1000;
                    int takePhotoInMinimumCommitTime = (int)paramDic2.takePhotoInMinimumCommitTime;
                    int useTime = (int)paramDic2.useTime * 1000;
                    int photoInPocessTest = (int)paramDic2.photoInPocessTest;
                    GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.重要性能日志, "StartAnswerPaperWithPhotoByClient部分参数", null, new GlobalLogParamModel("StartAnswerPaperWithPhotoByClient部分参数", "paperTime:" + paperTime + "; autoPhotoTimes:" + autoPhotoTimes + "; minimumCommitTime:" + minimumCommitTime + "; takePhotoInMinimumCommitTime:" + takePhotoInMinimumCommitTime + "; useTime:" + useTime + "; photoInPocessTest:" + photoInPocessTest));
                    TakePhotoData.userFaceImageUrl = paramDic2.userFaceImageUrl;
                    TakePhotoData.answerPaperId = paramDic2.answerPaperRecordId;
                    TakePhotoData.arrangementId = paramDic2.arrangementId;
                    //交卷时间减去交卷花费的时间
                    if (useTime >= minimumCommitTime)
                    {
                        // Elapsed time covers the whole commit window, so no photos go inside it;
                        // otherwise, e.g. minimumCommitTime 30 with useTime 300 leaves 1,800,000 -
                        // 300,000 = 1,500,000 ms.
                        minimumCommitTime = 0;
                    }
                    else
                    {
                        minimumCommitTime -= useTime;
                    }
                    // Photos already taken count first against the commit-window quota, floored at
                    // zero.
                    if (photoInPocessTest >= takePhotoInMinimumCommitTime)
                    {
                        takePhotoInMinimumCommitTime = 0;
                    }
                    else
                    {
                        takePhotoInMinimumCommitTime -= photoInPocessTest;
                    }
                    //考试时间减去交卷花费的时间
                    paperTime -= useTime;
                    // These two are not floored and may go negative, which the check below treats
                    // as nothing left; 60 minutes with 300 s used leaves 3,300,000 ms.
                    autoPhotoTimes -= photoInPocessTest;
                    if (autoPhotoTimes > 0 && paperTime > 0)
                    {
                        GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.重要性能日志, "StartAnswerPaperWithPhotoByClient部分参数", null, new GlobalLogParamModel("StartAnswerPaperWithPhotoByClient部分参数", "paperTime:" + paperTime + "; autoPhotoTimes:" + autoPhotoTimes));
                        getRandomTakePhotoTime(minimumCommitTime, takePhotoInMinimumCommitTime, paperTime, autoPhotoTimes);
                        // Set only after the schedule is built; if building throws, the catch
                        // leaves the previous value in place.
                        TakePhotoData.isTakePhoto = true;
                    }
                    else
                    {
                        TakePhotoData.isTakePhoto = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors and missing dynamic members end here, so the schedule keeps
                // whatever state it had when the exception occurred.
                LogHelper.WriteErrorLog("ExamTakePhoto.StartAnswerPaperWithPhotoByClient", 1, ex);
                GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.重要性能日志, "StartAnswerPaperWithPhotoByClient;", ex);
            }
        }

        /// <summary>
        /// 获取随机拍照时间
        /// </summary>
        /// <param name="minimumCommitTime">最小交卷时间</param>
        /// <param name="takePhotoInMinimumCommitTime">在最小交卷时间要拍的照片数</param>
        /// <param name="paperTime">考试时间</param>
        /// <param name="autoPhotoTimes">需拍照的总数</param>
        public static void getRandomTakePhotoTime(int minimumCommitTime, int takePhotoInMinimumCommitTime, int paperTime, int autoPhotoTimes)
        {
            List<int> takePhotoTime = new List<int>();
            // Stale items from creatTakePhotoTime are cleared so they cannot fire; the offset list
            // is replaced outright.
            TakePhotoData.takePhotoTime.Clear();
            TakePhotoData.takePhotoMilliseconds = new List<int>();
            // The commit-window quota is spread over [1, minimumCommitTime); the rest run from the
            // last of those picks up to paperTime. If the quota is not below autoPhotoTimes, the
            // second call gets a count of zero or less and adds nothing.
            if (minimumCommitTime > 0 && takePhotoInMinimumCommitTime > 0)//包含交卷自动拍照
            {
                takePhotoTime.AddRange(randomTime(1, takePhotoInMinimumCommitTime, minimumCommitTime));//交卷时间内拍照
                takePhotoTime.AddRange(randomTime(takePhotoTime.Last(), autoPhotoTimes - takePhotoInMinimumCommitTime, paperTime));//交卷时间外时间拍照
            }
            else
            {
                // Only exams with more than 12 minutes left can hold the fixed early photo for the
                // listed school codes.
                if (paperTime > takePhoto12m)
                {
                    string schoolCode = AppConfigData.schoolCode;
                    if (schoolCode == "jlu" || schoolCode == "jluexam" || schoolCode == "lzuexam")
                    {
                        // Traced through randomTime: the 120,000 ms span is under 10 minutes, so
                        // nothing is trimmed, and the one window gives an offset in [600,000,
                        // 720,000).
                        takePhotoTime.AddRange(randomTime(takePhoto10m, 1, takePhoto12m));//指定学校考试在开始后10至12分钟内拍照一次
                        // The remaining photos, one fewer, are placed after that early pick.
                        takePhotoTime.AddRange(randomTime(takePhotoTime.Last(), autoPhotoTimes - 1, paperTime));
                    }
                    else
                    {
                        takePhotoTime.AddRange(randomTime(1, autoPhotoTimes, paperTime));
                    }
                }
                else
                {
                    takePhotoTime.AddRange(randomTime(1, autoPhotoTimes, paperTime));//考试时间拍照
                }
            }
            // Offsets are stored unsorted; creatTakePhotoTime sorts them.
            TakePhotoData.takePhotoMilliseconds.AddRange(takePhotoTime);
        }

        /// <summary>
        /// 以实际考试开始时间创建自动拍照的临时时间点
        /// </summary>
        public static void creatTakePhotoTime()
        {
            // Each item's time is globalDateTime plus its offset, so globalDateTime must hold the
            // actual start when this runs.
            TakePhotoData.takePhotoTime = new List<TakePhotoTimeItem>();
            TakePhotoData.nowTakePhotoMilliseconds = 0;//拍照时间重置
            if (TakePhotoData.takePhotoMilliseconds != null && TakePhotoData.takePhotoMilliseconds.Any())
            {
                // Sorting is needed because randomTime's reset to 1 or its fallback draw can yield
                // an offset earlier than the one before.
                TakePhotoData.takePhotoMilliseconds = TakePhotoData.takePhotoMilliseconds.OrderBy(p => p).ToList();
            }
            foreach (int stTime in TakePhotoData.takePhotoMilliseconds)
            {
                // Every item starts as NoTake with a fresh clientPhotoId, so rebuilding discards
                // any taken state.
                TakePhotoData.takePhotoTime.Add(new TakePhotoTimeItem()
                {
                    takePhotoTime = AppConfigData.globalDateTime.AddMilliseconds(stTime),
                    takeState = enumTakeState.NoTake,
                    takePhotoMilliseconds = stTime,
                    clientPhotoId = Guid.NewGuid()
                });
            }
        }

        /// <summary>
        /// 产生随机时间列表
        /// </summary>
        /// <param name="stime">随机时间开始点（毫秒）</param>
        /// <param name="takeCount">随机数量</param>
        /// <param name="paperTime">随机结束时间（毫秒）</param>
        /// <returns>随机时间列表</returns>
        private static List<int> randomTime(int stime, int takeCount, int paperTime)
        {
            List<int> takePhotoTime = new List<int>();
            // The seed is only the millisecond part of the clock, 0 to 999.
            Random rd = new Random(DateTime.Now.Millisecond);//毫秒内的随机数
            // Returns an empty list when no photos are requested or the end is not after the
            // start.
            if (takeCount > 0 && paperTime > stime)
            {
                if ((paperTime - stime) >= takePhoto10m)
                {
                    // Random.Next excludes its upper bound, so 3 or 4 minutes are cut, keeping
                    // every pick at least that far before the end.
                    paperTime -= rd.Next(3, 5) * 60 * 1000;//结束时间前3至5分钟
                }
                // The span is split into takeCount equal windows and one offset is drawn from
                // each. Example: stime 1, 3 photos, end 3,300,000 trimmed by 3 minutes to
                // 3,120,000 gives a gap of 1,039,999 and windows [1, 1,040,000), [1,040,001,
                // 2,080,000) and [2,080,001, 3,120,000).
                int timeGap = (paperTime - stime) / takeCount;//间隔时间
                int startTime = paperTime;
                for (int i = 1; i <= takeCount; i++)
                {
                    try
                    {
                        if (i != 1)
                        {
                            // Each later window starts one past the previous window's end, so
                            // picks from successive windows are distinct and increasing.
                            stime = startTime + 1;
                        }
                        startTime = stime + timeGap;
                        // Integer division and the +1 shifts can push the last window past the
                        // end, so it is capped here.
                        if (startTime > paperTime)
                        {
                            startTime = paperTime;
                        }
                        if (stime >= startTime)
                        {
                            // A collapsed window restarts from 1, which can produce an offset
                            // earlier than the ones before it.
                            stime = 1;
                        }
                        int ts = rd.Next(stime, startTime);
                        takePhotoTime.Add(ts);
                    }
                    catch (Exception)
                    {
                        // Random.Next throws ArgumentOutOfRangeException when its minimum exceeds
                        // its maximum; this draw instead picks anywhere in [1, paperTime).
                        int ts = rd.Next(1, paperTime);
                        takePhotoTime.Add(ts);
                    }
                }
            }
            return takePhotoTime;
        }

        /// <summary>
        /// 人脸比对
        /// </summary>
        /// <param name="param">传入的参数</param>
        /// <returns>比对出的数据</returns>
        public static string TakePhotoFaceCompare(ParamsFaceCompare param)
        {
            string result = "";
            Bitmap cloneBit = null;
            string errorError = "ok";
            try
            {
                // A null nowTakePhoto throws here and is reported as a camera error; if the clone
                // is not a Bitmap, as yields null, which is handled below.
                cloneBit = TakePhotoData.nowTakePhoto.Clone() as Bitmap;
            }
            catch
            {
                errorError = "摄像头存在问题无法获取到图像，请重试";
            }
            if (errorError == "ok")
            {
                if (cloneBit != null)
                {
                    // A frame only 1 pixel wide is treated as one that must be retaken.
                    if (cloneBit.Width == 1)
                    {
                        errorError = "请重新拍照";
                    }
                    else
                    {
                        // The first three entries of ReckonColorSafe's result are checked against
                        // a 0.9 share in order, and the first one above it picks the too-bright,
                        // too-dark or abnormal-capture message.
                        List<ImageHelper.KeyValueData<int, double>> colorDic = ImageHelper.ReckonColorSafe(cloneBit);
                        if (colorDic[0].Value > 0.9)
                        {
                            errorError = "图像过亮，请及时检查摄像头";
                        }
                        else if (colorDic[1].Value > 0.9)
                        {
                            errorError = "图像过暗，请及时检查摄像头";
                        }
                        else if (colorDic[2].Value > 0.9)
                        {
                            errorError = "图像采集异常，请及时检查摄像头";
                        }
                    }
                    // The clone is disposed on every non-null path, once the checks are done.
                    cloneBit.Dispose();
                }
                else
                {
                    errorError = "无法获取到摄像头图像，请重试";
                }
            }
            if (errorError == "ok")
            {

                try
                {
                    // The submitted image is recorded with a fresh photoGuid in shared
                    // ViewFaceCoreBasePhotoData; any failure here is swallowed so the comparison
                    // still runs.
                    ViewFaceCoreBasePhotoData.basePhotoRelateData = new ViewFaceCoreBasePhotoModel();
                    ViewFaceCoreBasePhotoData.basePhotoRelateData.imageStr = param.imageStr;
                    ViewFaceCoreBasePhotoData.basePhotoRelateData.photoGuid = Guid.NewGuid();

                }
                catch { }

                result = Facade.OTSService.OTSExam.FaceCompare(param);
            }
            else
            {
                // Frame failures return the same wrapper shape as a service reply, with CheckError
                // status and the message, so callers parse a single format.
                result = Json.ToJson(new OTSResultData<string>()
                {
                    data = "",
                    error = errorError,
                    status = (int)ApiErrorCode.CheckError
                });
            }
            return result;
        }
    }
}
