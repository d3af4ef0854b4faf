/*
 * Wraps Recorder so the client can list input devices, record into per-school, per-user folders
 * under the app user directory, and upload the result once it is a valid MP3. Recorder holds the
 * state between calls: StartRecorder gets a file path and a GUID, and StopRecorderVoice later
 * reads Recorder.recordFileName and Recorder.recordFileId, so a start must come before the stop.
 * An upload sends the file as Base64 together with ids taken from SessionData. It returns an
 * OTSResultData whose data is a JSON SoundServerUrlData holding the sound id, which
 * ReUploadSoundFile can use to find the same file again.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.SoundRecordingCode;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel.SoundRecorder;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace JaltaVio.OTSClient.OTSControls.SoundRecorderCode {
    /// <summary>
    /// 录音功能
    /// </summary>
    public class RecorderFunction {
        /// <summary>
        /// Serialises device enumeration in GetInDeviceListFull.
        /// </summary>
        private static readonly object thisLock = new object();

        #region 录音接口
        /// <summary>
        /// 获取录音设备列表
        /// </summary>
        public static List<SoundInputDeviceInfo> GetInDeviceListFull() {
            // Enumerates only while the shared SoundRecorderData.devices cache is null or empty.
            // The call's return value is not used; the result is read back from that shared list.
            if (SoundRecorderData.devices == null || SoundRecorderData.devices.Count < 1) {
                lock (thisLock) {
                    Recorder.GetInDeviceListFull();
                }
    }
            // The method never returns null: if enumeration left the list null, an empty list is
            // stored and returned, so callers can iterate without a check.
            if (SoundRecorderData.devices == null) {
                SoundRecorderData.devices = new List<SoundInputDeviceInfo>();
            }
            return SoundRecorderData.devices;
        }

        /// <summary>
        /// 切换设备
        /// </summary>
        /// <param name="id"></param>
        public static void ChangeDevice(string id) {
            // Any exception from the switch is swallowed, so a failed switch gives the caller no
            // signal.
            try {
                Recorder.ChangeSelectedDevice(id);
            } catch { }
        }

        /// <summary>
        /// 开始音量测试
        /// </summary>
        /// <returns></returns>
        public static void StartVoiceTest() {
            // The GUID both names the file and serves as Recorder's file id, e.g. "<guid>.mp3"
            // with id "<guid>".
            var soundGuid = Guid.NewGuid().ToString();
            // Test recordings go to RecorderTempFolder, apart from answers in RecorderFolder. The
            // trailing separator lets the file name be appended by plain interpolation.
            var dir = Path.Combine(AppHelper.AppUserDir, "OTSClientData", "Users", AppConfigData.schoolCode, LoginUserInfo.userName, "RecorderTempFolder") + Path.DirectorySeparatorChar;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            var recordFileName = $"{dir}{soundGuid}.mp3";
            // Creates an empty file and closes the handle at once, so the file exists before
            // recording starts.
            File.Create(recordFileName).Close();
            Recorder.StartRecorder(recordFileName, soundGuid);
        }

        /// <summary>
        /// 结束录音
        /// </summary>
        public static void StopRecorder() {
            Recorder.StopRecorder();
        }

        /// <summary>
        /// 开始录音
        /// </summary>
        /// <returns></returns>
        public static void StartRecorderVoice() {
            // Writes into RecorderFolder, the folder ReUploadSoundFile reads from by id.
            var soundGuid = Guid.NewGuid().ToString();
            var dir = Path.Combine(AppHelper.AppUserDir, "OTSClientData", "Users", AppConfigData.schoolCode, LoginUserInfo.userName, "RecorderFolder") + Path.DirectorySeparatorChar;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            var recordFileName = $"{dir}{soundGuid}.mp3";
            File.Create(recordFileName).Close();
            Recorder.StartRecorder(recordFileName, soundGuid);
        }

        /// <summary>
        /// 结束录音
        /// </summary>
        /// <returns></returns>
        public static OTSResultData<string> StopRecorderVoice(string questionId) {
            var resultModel = new OTSResultData<string>();
            try {
                // A false result means the recording did not stop, so nothing is uploaded.
                var res = Recorder.StopRecorder();
                if (res) {
                    //wait 等待mp3文件准备写入完成
                    int i = 0;
                    // Polls until the MP3 is valid, so a partly written file is not sent. With i
                    // from 0 to 4 this makes five checks and four 500 ms sleeps, about 2 s, before
                    // giving up.
                    while(true) {
                        if(Recorder.IsValidAudioFile(Recorder.recordFileName)) {
                            // Uses the path and id set by the last StartRecorder call.
                            resultModel = UploadFileAndGetUrl(Recorder.recordFileName, Recorder.recordFileId, questionId);
                            break;
                        } else {
                            if(i>3) {
                                // On timeout the data still carries the sound id, the value
                                // ReUploadSoundFile accepts as appid.
                                var model = new SoundServerUrlData();
                                model.soundId = Recorder.recordFileId;
                                resultModel.status = 0;
                                resultModel.error = "音频无效";
                                resultModel.data = Json.ToJson(model);
                                break;
                            }
                        }
                        i++;
                        System.Threading.Thread.Sleep(500);
                    }
                } else {
                    resultModel.status = 0;
                    resultModel.error = "结束录音失败";
                }
            } catch (Exception ex) {
                resultModel.status = 0;
                resultModel.error = ex.ToString();
            }
            return resultModel;
        }

        /// <summary>
        /// 重新上传音频文件
        /// </summary>
        /// <returns></returns>
        public static OTSResultData<string> ReUploadSoundFile(string appid, string questionId) {
            var resultModel = new OTSResultData<string>();
            var dir = Path.Combine(AppHelper.AppUserDir, "OTSClientData", "Users", AppConfigData.schoolCode, LoginUserInfo.userName, "RecorderFolder") + Path.DirectorySeparatorChar;
            // The path is rebuilt from appid and the current school and user, so only files
            // recorded by StartRecorderVoice for that same login are found.
            var recordFileName = $"{dir}{appid}.mp3";
            resultModel = UploadFileAndGetUrl(recordFileName, appid, questionId);

            return resultModel;
        }

        /// <summary>
        /// 上传客户端音频文件至服务器，并获取url
        /// </summary>
        /// <param name="fileName">音频文件名称</param>
        /// <param name="appid">文件覆盖id</param>
        /// <param name="questionId">主观题ID</param>
        public static OTSResultData<string> UploadFileAndGetUrl(string fileName, string appid, string questionId) {
            var resultModel = new OTSResultData<string>();
            var model = new SoundServerUrlData();
            model.soundId = appid;
            try {
                // Loads the whole file into memory as one Base64 string.
                var base_64 = fileName.FileToBase64();
                var param = new OTSSaveSrContentParamModel();
                param.streamStr = base_64;
                param.extName = "mp3";
                string answerPaperRecordId = SessionData.Get<string>("answerPaperRecordId");
                string arrangementId = SessionData.Get<string>("arrangementId");
                param.arrangementId = arrangementId;
                param.answerPaperRecordId = answerPaperRecordId;
                param.questionId = questionId;
                var json = OTSSaveSrContent.GetSaveSrContent(param);
                var feedback = Json.ToObject<OTSResultData<OTSSaveSrContentReModel>>(json);
                // Success needs both status 1 and data.successed. A status of 1 with null data
                // throws and ends in the catch below.
                if (feedback.status == 1 && feedback.data.successed) {
                    resultModel.status = 1;
                    model.url = feedback.data.filePathUploaded;
                    model.studentSoundRecordingQuestionAnswerTimes = feedback.data.studentSoundRecordingQuestionAnswerTimes;
                    resultModel.data = Json.ToJson(model);
                } else {
                    resultModel.status = 0;
                    resultModel.error = feedback.error;
                    resultModel.data = Json.ToJson(model);
                }
            } catch (Exception ex) {
                resultModel.status = 0;
                resultModel.error = ex.ToString();
            }
            return resultModel;
        }
        #endregion
    }
}
