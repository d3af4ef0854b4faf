/*
 * Runs face detection and face comparison as endless polling loops that exchange data with another
 * party through named memory blocks handled by MemoryMappedFilesHelper. Settings and results
 * travel as JSON strings, and images travel as Bitmap blocks. Each loop first waits until its
 * config block parses. On every pass it then reads the current camera frame and calls DetectFace
 * only when the frame's frameId differs from the last one handled. It then writes its result
 * block, re-reads its config and sleeps. StartDetect runs detection alone, while StartDetectV2
 * sets up both groups of blocks and runs StartDetectFace and StartConfirmFaceExtract on two
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using JaltaVio.OTSClient.Assist.AppData;
using JaltaVio.OTSClient.Assist.Business.FDBusiness;
using JaltaVio.OTSClient.Assist.Model;
using JaltaVio.OTSClient.Assist.Model.FDModel;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils;
using ViewFaceCore;
using ViewFaceCore.Model;

namespace JaltaVio.OTSClient.Assist.Business.FDBusiness
{
    /// <summary>
    /// Static-only class: each loop keeps its state in locals, so concurrent loops share nothing
    /// but the named blocks.
    /// </summary>
    public class ProcessDetectFace
    {
        #region 进行人脸监测

        /// <summary>
        /// 开始人脸监测
        /// </summary>
        /// <param name="faceDetectType">人脸识别类型</param>
        public static void StartDetect(string faceDetectType = "")
        {
            WriteGloablLogParam writeModel = new WriteGloablLogParam("StartDetect");
            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.启动, "StartDetect开始运行");
            //初始化公用内存
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectConfig");
            // Together with the config block above, these hold frame metadata, the frame image and
            // the result; the loop reads the first three and writes only OTS_FaceDetectData.
            MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrame");
            MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrameBitmap");
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectData");

            //等待接收初始参数
            OTS_FaceDetectConfigModel configData = null;
            // Polls every 100 ms until Json.ToObject returns a non-null config; there is no
            // timeout, so nothing below runs until the other side writes a config.
            while (configData == null)
            {
                var configDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceDetectConfig");
                configData = Json.ToObject<OTS_FaceDetectConfigModel>(configDataStr);
                Thread.Sleep(100);
            }
            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetect().configdata:{Json.ToJson(configData)}");

            //锁定父进程，监测父进程患者死亡状态时进程退出
            ChildControl.LockMaster();

            // Holds the last result written; its frameId starts at Guid.Empty, so the first frame
            // with any other id is always detected.
            OTS_FaceDetectDataModel detectData = new OTS_FaceDetectDataModel();
            while (true)
            {
                //处理没有正常操作内存的异常
                try
                {
                    // While paused, no frame is read or written, but the config is still re-read
                    // below, which is the only way pause can be switched off again.
                    if (!configData.pause)
                    {
                        //获取到当前程序顿
                        var frameDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_CameraFrame");
                        Bitmap frameBitmap = MemoryMappedFilesHelper.ReadMemoryFiles<Bitmap>("OTS_CameraFrameBitmap");
                        OTS_CameraFrameModel frameData = Json.ToObject<OTS_CameraFrameModel>(frameDataStr);
                        GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetect().frameData ={Json.ToJson(frameData)}");
                        // A pass with missing metadata, a missing image or isDetect set writes
                        // nothing, so the result block keeps its previous contents.
                        if (frameData != null && !frameData.isDetect && frameBitmap != null)
                        {
                            // Example: frame A arrives, the ids differ, detection runs and
                            // detectData.frameId becomes A; on the next pass, if the block still
                            // names A, the else branch rewrites the stored result without
                            // detecting again.
                            if (detectData.frameId != frameData.frameId)
                            {
                                //进行识别操作
                                GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetect().进行识别操作");
                                List<DetectFaceBackModel> detectFaceBack = new List<DetectFaceBackModel>();
                                // A faceCount of -1 sets detectState false; any other count,
                                // including 0, sets it true, and the frame's scale factors and
                                // frameId are copied into the result.
                                int faceCount = DetectFace.AutoFaceDetect(frameBitmap, faceDetectType, out detectFaceBack);
                                OTS_FaceDetectDataModel detectDataTemp = new Model.FDModel.OTS_FaceDetectDataModel
                                {
                                    detectData = detectFaceBack,
                                    detectState = faceCount != -1,
                                    scaleW = frameData.scaleW,
                                    scaleH = frameData.scaleH,
                                    frameId = frameData.frameId
                                };
                                //更新识别结果
                                detectData = detectDataTemp;
                                MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectData", Json.ToJson(detectDataTemp));
                            }
                            else
                            {
                                GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetect().识别的帧相同，不进行识别操作");
                                MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectData", Json.ToJson(detectData));
                            }
                        }
                        // Runs on every pass that read a Bitmap, whether or not the frame was
                        // used.
                        frameBitmap?.Dispose();
                    }

                    //读取是否有修改配置文件,只获取有效配置
                    var newConfigDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceDetectConfig");
                    OTS_FaceDetectConfigModel newConfigData = Json.ToObject<OTS_FaceDetectConfigModel>(newConfigDataStr);
                    // A config that fails to parse leaves the current settings in place; only
                    // these four fields are copied, so masterName keeps its value from the first
                    // config.
                    if (newConfigData != null)
                    {
                        GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetect().newConfig:{Json.ToJson(newConfigData)}");
                        configData.detectInterval = newConfigData.detectInterval;
                        configData.suicide = newConfigData.suicide;
                        configData.masterPId = newConfigData.masterPId;
                        configData.pause = newConfigData.pause;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading, parsing or detecting is logged and printed, and
                    // the loop carries on after the sleep.
                    GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.结束, $"StartDetect()读取Memory或识别操作失败", ex);
                    Console.WriteLine(ex.Message);
                }
                // Uses the latest detectInterval in milliseconds; for example, the default 1000
                // gives roughly one pass per second plus the work time.
                Thread.Sleep(configData.detectInterval);
            }
        }


        /// <summary>
        /// 开始人脸监测V2
        /// </summary>
        /// <param name="faceDetectType">人脸识别类型</param>
        public static void StartDetectV2(string faceDetectType = "")
        {
            GlobalLogHelper.WriteGloablLog(new WriteGloablLogParam("StartDetectV2"), NowGlobalLogState.启动, "StartDetectV2开始运行");
            //初始化公用内存
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectConfig");
            MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrame");
            MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrameBitmap");
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectData");

            // Second group, used only by the comparison thread: its config, the base photo
            // metadata and image, and its result block.
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceExtractConfig");
            MemoryMappedFilesHelper.initMemoryFile("OTS_BasePhoto");
            MemoryMappedFilesHelper.initMemoryFile("OTS_BasePhotoBitmap");
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceExtractData");

            //开启两个线程
            Thread thread1 = new Thread(StartDetectFace);
            Thread thread2 = new Thread(StartConfirmFaceExtract);
            thread1.Start();
            thread2.Start();
            // Join keeps the caller waiting while either thread runs; StartDetectFace's loop has
            // no exit, whereas StartConfirmFaceExtract returns at once if its first config has
            // isUse false.
            thread1.Join();
            thread2.Join();
        }

        /// <summary>
        /// Same loop as StartDetect, but it sets up no blocks and always uses the detection type
        /// "V2"; it relies on StartDetectV2 having called initMemoryFile first.
        /// </summary>
        public static void StartDetectFace()
        {
            WriteGloablLogParam writeModel = new WriteGloablLogParam("StartDetectFace");
            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.启动, "StartDetectFace开始运行");

            //等待接收初始参数
            OTS_FaceDetectConfigModel configData = null;
            // Passed to AutoFaceDetect in place of a caller-given type, since this thread method
            // takes no parameters.
            string v2 = "V2";
            while (configData == null)
            {
                var configDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceDetectConfig");
                configData = Json.ToObject<OTS_FaceDetectConfigModel>(configDataStr);
                Thread.Sleep(100);
            }
            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetectFace().configdata:{Json.ToJson(configData)}");

            //锁定父进程，监测父进程患者死亡状态时进程退出
            ChildControl.LockMaster();

            OTS_FaceDetectDataModel detectData = new OTS_FaceDetectDataModel();
            while (true)
            {
                //处理没有正常操作内存的异常
                try
                {
                    if (!configData.pause)
                    {
                        //获取到当前程序顿
                        var frameDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_CameraFrame");
                        // The comparison thread reads these same frame blocks on its own schedule;
                        // each thread disposes only the Bitmap it read itself.
                        Bitmap frameBitmap = MemoryMappedFilesHelper.ReadMemoryFiles<Bitmap>("OTS_CameraFrameBitmap");
                        OTS_CameraFrameModel frameData = Json.ToObject<OTS_CameraFrameModel>(frameDataStr);
                        GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetectFace().frameData ={Json.ToJson(frameData)}");
                        if (frameData != null && !frameData.isDetect && frameBitmap != null)
                        {
                            if (detectData.frameId != frameData.frameId)
                            {
                                //进行识别操作
                                GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetectFace().进行识别操作");
                                List<DetectFaceBackModel> detectFaceBack = new List<DetectFaceBackModel>();
                                int faceCount = DetectFace.AutoFaceDetect(frameBitmap, v2, out detectFaceBack);
                                OTS_FaceDetectDataModel detectDataTemp = new Model.FDModel.OTS_FaceDetectDataModel
                                {
                                    detectData = detectFaceBack,
                                    detectState = faceCount != -1,
                                    scaleW = frameData.scaleW,
                                    scaleH = frameData.scaleH,
                                    frameId = frameData.frameId
                                };
                                //更新识别结果
                                detectData = detectDataTemp;
                                MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectData", Json.ToJson(detectDataTemp));
                            }
                            else
                            {
                                GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetectFace().识别的帧相同，不进行识别操作");
                                MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectData", Json.ToJson(detectData));
                            }
                        }
                        frameBitmap?.Dispose();
                    }

                    //读取是否有修改配置文件,只获取有效配置
                    var newConfigDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceDetectConfig");
                    OTS_FaceDetectConfigModel newConfigData = Json.ToObject<OTS_FaceDetectConfigModel>(newConfigDataStr);
                    if (newConfigData != null)
                    {
                        GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartDetectFace().newConfig:{Json.ToJson(newConfigData)}");
                        configData.detectInterval = newConfigData.detectInterval;
                        configData.suicide = newConfigData.suicide;
                        configData.masterPId = newConfigData.masterPId;
                        configData.pause = newConfigData.pause;
                    }
                }
                catch (Exception ex)
                {
                    GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.结束, $"StartDetectFace()读取Memory或识别操作失败", ex);
                    Console.WriteLine(ex.Message);
                }
                Thread.Sleep(configData.detectInterval);
            }
        }

        /// <summary>
        /// Waits for the extract config, then on each pass takes a newly offered base photo,
        /// compares the current frame against the stored features and writes the outcome to
        /// OTS_FaceExtractData.
        /// </summary>
        public static void StartConfirmFaceExtract()
        {
            // Log lines from this method appear under the name StartConfirmIsSelf.
            WriteGloablLogParam writeModel = new WriteGloablLogParam("StartConfirmIsSelf");
            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.启动, "StartConfirmIsSelf开始运行");

            //等待接收初始参数
            OTS_FaceExtractConfigModel configData = null;
            // Same blocking wait as the detection loop, but on OTS_FaceExtractConfig.
            while (configData == null)
            {
                var configDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceExtractConfig");
                configData = Json.ToObject<OTS_FaceExtractConfigModel>(configDataStr);
                Thread.Sleep(100);
            }
            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartConfirmIsSelf().configdata:{Json.ToJson(configData)}");

            //导入对应的basephoto
            OTS_FaceDetectDataModel detectData = new OTS_FaceDetectDataModel();
            // basePhotoInfo starts with no features and Guid.Empty, so the first offered base
            // photo with another id is always taken; detectData here only remembers the last
            // compared frameId.
            BasePhotoInfo basePhotoInfo = new BasePhotoInfo();
            OTS_FaceExtractDataModel extractData = new OTS_FaceExtractDataModel();
            // If the first config has isUse false, the method returns and the thread ends; once
            // the loop has started, a later isUse false only idles it.
            if (configData != null && configData.isUse)
            {
                while (true)
                {
                    //处理没有正常操作内存的异常
                    try
                    {
                        //判断基础人脸是否存在
                        configData = Json.ToObject<OTS_FaceExtractConfigModel>(MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceExtractConfig"));
                        // configData is replaced on each pass; if the block fails to parse, it
                        // becomes null, nothing is done and the sleep below falls back to 60000
                        // ms.
                        if (configData != null && configData.isUse)
                        {
                            var basePhoto = Json.ToObject<OTS_BasePhotoModel>(MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_BasePhoto"));
                            // A base photo is handled once per frameId: isStart must be set and
                            // its id must differ from the one whose features are stored.
                            if (basePhoto != null && basePhoto.isStart && basePhoto.frameId != basePhotoInfo.frameId)
                            {
                                Bitmap basePhotoBitmap = MemoryMappedFilesHelper.ReadMemoryFiles<Bitmap>("OTS_BasePhotoBitmap");
                                if (basePhotoBitmap != null)
                                {
                                    bool isHandle;
                                    var features = DetectFace.GetBasePhotoExtract(basePhotoBitmap, out isHandle);
                                    // On success the features and id are stored and state 1 is
                                    // written back. On failure, state 2 is written with the
                                    // request's id and the stored id stays unchanged. While the
                                    // block still holds that id with isStart, the same photo is
                                    // tried again on the next pass.
                                    if (isHandle)
                                    {
                                        //获取基础照片信息
                                        basePhotoInfo.basePhotoFloats = features;
                                        basePhotoInfo.frameId = basePhoto.frameId;
                                        OTS_BasePhotoModel basePhotoBack = new OTS_BasePhotoModel()
                                        {
                                            frameId = basePhotoInfo.frameId,
                                            state = 1,
                                            isStart = true
                                        };
                                        MemoryMappedFilesHelper.WriteMemoryFiles("OTS_BasePhoto", Json.ToJson(basePhotoBack));
                                    }
                                    else
                                    {
                                        OTS_BasePhotoModel basePhotoBack = new OTS_BasePhotoModel()
                                        {
                                            frameId = basePhoto.frameId,
                                            state = 2,
                                            isStart = true
                                        };
                                        MemoryMappedFilesHelper.WriteMemoryFiles("OTS_BasePhoto", Json.ToJson(basePhotoBack));
                                    }
                                }
                            }


                            //获取照片识别信息
                            var frameDataStr = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_CameraFrame");
                            Bitmap frameBitmap = MemoryMappedFilesHelper.ReadMemoryFiles<Bitmap>("OTS_CameraFrameBitmap");
                            OTS_CameraFrameModel frameData = Json.ToObject<OTS_CameraFrameModel>(frameDataStr);
                            GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartConfirmIsSelf().frameData ={Json.ToJson(frameData)}");
                            // Same gating as detection: missing metadata, a missing image or
                            // isDetect set leaves the result block untouched on this pass.
                            if (frameData != null && !frameData.isDetect && frameBitmap != null)
                            {
                                if (detectData.frameId != frameData.frameId)
                                {
                                    //进行识别操作
                                    GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartConfirmIsSelf().进行识别操作");
                                    FaceExtractBackModel faceExtractBack = new FaceExtractBackModel();
                                    // basePhotoFloats stays null until a base photo has been
                                    // handled successfully.
                                    DetectFace.FaceExtractDetect(frameBitmap, basePhotoInfo.basePhotoFloats, out faceExtractBack);
                                    //更新识别结果
                                    extractData.extractData = faceExtractBack;
                                    extractData.extractState = faceExtractBack.isSuccessful;
                                    detectData.frameId = frameData.frameId;
                                    // extractData is one object reused across passes, so the else
                                    // branch below rewrites the last outcome unchanged.
                                    MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceExtractData", Json.ToJson(extractData));
                                }
                                else
                                {
                                    GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.运行中, $"StartConfirmIsSelf().识别的帧相同，不进行识别操作");
                                    MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceExtractData", Json.ToJson(extractData));
                                }
                            }
                            frameBitmap?.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalLogHelper.WriteGloablLog(writeModel, NowGlobalLogState.结束, $"StartConfirmIsSelf()读取Memory或识别操作失败", ex);
                        Console.WriteLine(ex.Message);
                    }
                    // Example: a detectInterval of 1000 sleeps 1000 ms, while 500, 0 or a null
                    // config sleeps 60000 ms.
                    if (configData != null && configData.detectInterval > 500)
                    {
                        Thread.Sleep(configData.detectInterval);
                    }
                    else
                    {
                        Thread.Sleep(60000);
                    }
                }
            }
        }


        #endregion
    }
}
