/*
 * Saves an exam answer paper as a temporary copy, reads the newest local copy back, and fetches
 * the student's arrangement list. Each temporary save writes a row to the local SQLite table and
 * may then call the remote OTSExam save. Remote calls are throttled through the shared AppDataTemp
 * timestamp and cached reply. When OIM is enabled, fetching the arrangement list also rebinds the
 * OIM AM filters, but only if the returned arrangement ids differ from the set bound last time;
 * this uses the static fields below, guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.LocalDB;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Business.OIM;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Model.App.AppModel.OIM;

namespace JaltaVio.OTSClient.Business.OTSApi {
    public static partial class OTSExamBusiness {


        /// <summary>
        /// 临时保存答卷
        /// </summary>
        /// <param name="param"></param>
        /// <param name="saveWay">
        /// 临时保存方式： 0.交卷的监控临时保存 1.考试时的监控临时保存
        /// </param>
        public static string TempSaveAnswerPaper(ParamsTempSaveAnswerPaper param, int saveWay = 0) {
            try {
                // Only the local save checks param for null; the remote calls further down do not
                // check it.
                if (param != null) {
                    //本地临时保存
                    var sliteDB = new SQLiteHelper(SqliteDBConfig.AppUserDBConfig);
                    var sb = new StringBuilder();
                    sb.Append("insert into tab_u_tempLocalSave (answerPaperRecordId,tempSaveData,createDate) values(");
                    sb.Append("@answerPaperRecordId,@tempSaveData,@createDate");
                    sb.Append(" );");
                    var pmsTempSave = new List<System.Data.SQLite.SQLiteParameter>();
                    pmsTempSave.Add(new System.Data.SQLite.SQLiteParameter() { ParameterName = "@answerPaperRecordId", Value = param.answerPaperRecordId });
                    // The whole param is stored as JSON, and every call inserts a new row, so the
                    // table builds a history that GetLocalTempSaveAnswerPaper narrows to the
                    // newest row by createDate.
                    pmsTempSave.Add(new System.Data.SQLite.SQLiteParameter() { ParameterName = "@tempSaveData", Value = param.ToJson() });
                    pmsTempSave.Add(new System.Data.SQLite.SQLiteParameter() { ParameterName = "@createDate", Value = DateTime.Now });
                    sliteDB.ExecuteNonQuery(sb.ToString(), pmsTempSave.ToArray());
                }
            }
            catch (Exception ex) {
                // A local save failure is logged and swallowed, so the remote save below still
                // runs.
                LogHelper.WriteErrorLog("OTSExamBusiness.TempSaveAnswerPaper()", ex);
            }


            // The first call, or any call made while no reply is cached, always goes remote
            // whatever saveWay is. The timestamp is stamped again after the call, so the throttle
            // interval counts from when the reply arrived.
            if (AppDataTemp.lastTempSave == null || AppDataTemp.lastTempSaveReData == null) {
                AppDataTemp.lastTempSave = DateTime.Now;
                AppDataTemp.lastTempSaveReData = OTSExam.TempSaveAnswerPaper(param);
                AppDataTemp.lastTempSave = DateTime.Now;
            }

            if (saveWay == 0) {
                if (AppDataTemp.lastTempSave != null) {
                    // Submit-time saves reach the server at most once per 2 seconds: a call at t=0
                    // sends, one at t=1.5 returns the cached reply, and one at t=2.3 sends again.
                    // Right after the first-call block above, the elapsed time is near zero, so
                    // this does not send a second time.
                    if ((DateTime.Now - (DateTime)AppDataTemp.lastTempSave).TotalSeconds >= 2) {
                        AppDataTemp.lastTempSave = DateTime.Now;
                        AppDataTemp.lastTempSaveReData = OTSExam.TempSaveAnswerPaper(param);
                        AppDataTemp.lastTempSave = DateTime.Now;
                    }
                }
            }
            else {
                if (AppDataTemp.lastTempSave != null) {
                    // In-exam saves wait tempSaveAnswerTime plus 17 seconds between remote calls;
                    // with tempSaveAnswerTime 60, a new call goes out only after 77 seconds.
                    if ((DateTime.Now - (DateTime)AppDataTemp.lastTempSave).TotalSeconds >= (AppPageData.tempSaveAnswerTime + 17)) {
                        AppDataTemp.lastTempSave = DateTime.Now;
                        AppDataTemp.lastTempSaveReData = OTSExam.TempSaveAnswerPaper(param);
                        AppDataTemp.lastTempSave = DateTime.Now;
                    }
                }
            }


            // This is the cached reply, which may come from an earlier call rather than from this
            // param.
            return AppDataTemp.lastTempSaveReData;
        }
        /// <summary>
        /// 获取本地临时保存的数据
        /// </summary>
        public static string GetLocalTempSaveAnswerPaper(string answerPaperRecordId) {

            var tempSaveData = "";
            try {
                var sliteDB = new SQLiteHelper(SqliteDBConfig.AppUserDBConfig);
                var sb = new StringBuilder();
                sb.Append("select tempSaveData FROM  tab_u_tempLocalSave where answerPaperRecordId=@answerPaperRecordId order by createDate desc limit 1");
                var pmsTempLocalSave = new List<System.Data.SQLite.SQLiteParameter>();
                pmsTempLocalSave.Add(new System.Data.SQLite.SQLiteParameter() { ParameterName = "@answerPaperRecordId", Value = answerPaperRecordId });
                var dataTable = sliteDB.ExecuteQuery(sb.ToString(), pmsTempLocalSave.ToArray());
                // Returns an empty string when no row matches or the query throws.
                if (dataTable != null && dataTable.Rows.Count == 1) {
                    tempSaveData = dataTable.Rows[0]["tempSaveData"].ToString();
                }

            }
            catch (Exception ex) {
                LogHelper.WriteErrorLog("OTSExamBusiness.GetLocalTempSaveAnswerPaper()", ex);
            }

            return tempSaveData;
        }


        /// <summary>
        /// Time of the last OIM filter rebind, used to skip rebinding again within 2 seconds.
        /// </summary>
        static DateTime? LastBindOimAm = null;
        /// <summary>
        /// Serialises the compare-and-rebind step so that concurrent list fetches do not interleave
        /// their filter updates.
        /// </summary>
        static object LockBindOimAm = new object();
        /// <summary>
        /// Arrangement ids bound last time. SequenceEqual compares them in order, so the same ids
        /// in a different order count as a change.
        /// </summary>
        static List<string> LastBindOimAmData = new List<string>();

        /// <summary>
        /// 获取学生安排列表
        /// </summary>
        public static string QueryStudentArrangementListByTypeIdAndCoursecode(ParamsQueryStudentArrangementListByTypeIdAndCoursecode param) {
            //快捷登入设置安排ID
            if (AppConfigData.ClientStartParm.isClientLogin) {
                // For client login, a page size of 999 requests the arrangements in a single page,
                // and the ids come from the start parameters.
                param.pageNo = 1;
                param.pageSize = 999;
                param.arrangementIds = AppConfigData.ClientStartParm.arrangementId;
            }
            else {
                try {
                    if (SessionData.Get<List<arrangementIdItme>>("arrangementIds") != null) {
                        // Session ids are joined with commas; for example, items with ids 11 and
                        // 12 give "11,12".
                        string arrangementIds = string.Join(",", SessionData.Get<List<arrangementIdItme>>("arrangementIds").Select(p => p.arrangementId));
                        param.arrangementIds = arrangementIds;
                    }

                }
                catch { }
            }
            //是否需要设置考试次数
            try {
                if (SessionData.Get<string>("testCount") != null) {
                    param.testCount = SessionData.Get<string>("testCount");
                }
            }
            catch { }

            // The raw reply string is kept and returned unchanged; the OIM step below only reads
            // it.
            var reStr = OTSExam.QueryStudentArrangementListByTypeIdAndCoursecode(param);

            #region OIM对学生安排列表获取的处理
            if (LoadOimConfig.isUseOim()) {
                var loadConfigSGlp = new WriteGloablLogParam("QueryStudentArrangementListByTypeIdAndCoursecode()");
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.LogScreen, "开始绑定");
                lock (LockBindOimAm) {
                    try {
                        // The reply is parsed dynamically, and the arrangement data is read only
                        // when status is 1.
                        var returnbean = reStr.ToObject<dynamic>();

                        List<string> flist = new List<string>();
                        if (returnbean.status == 1) {
                            var objModel = ((string)returnbean.data.ToString()).ToObject<QueryStudentArrangementListByTypeIdAndCoursecodeModel>();
                            if (objModel != null) {
                                // If the model fails to parse, flist stays empty, so a previously
                                // non-empty binding counts as a change and gets cleared.
                                flist = objModel.ActivityArrangements.Select(p => p.testactivityarrangementid).ToList();
                            }
                            //与上次绑定的数据不一样时才重新绑定
                            if (!LastBindOimAmData.SequenceEqual(flist)) {
                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.LogScreen, "列表中有值所以可以绑定");
                                // A changed list that arrives within 2 seconds of the last rebind
                                // is skipped without updating LastBindOimAmData, so the next call
                                // compares against the old list and can rebind then.
                                if (LastBindOimAm != null && (DateTime.Now - (DateTime)LastBindOimAm).TotalSeconds <= 2) {

                                }
                                else {
                                    LastBindOimAmData = flist;
                                    LastBindOimAm = DateTime.Now;
                                    // Removes all bound AM and APM filters; the callback then
                                    // binds each new id as an AM filter only. Because the callback
                                    // captures flist, it binds this call's list even if a later
                                    // call replaces LastBindOimAmData.
                                    OimBusiness.RemoveFilter(LoadOimConfig.BindFilterList.Where(p => p.FilterType == OimFilterType.AM || p.FilterType == OimFilterType.APM).Select(p => p.FilterName).ToList(), () => {
                                        GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.LogScreen, "完成解绑重新进行新的绑定");
                                        if (flist.Any()) {
                                            foreach (var arId in flist) {
                                                OimBusiness.BindFilter(OimFilterType.AM, arId);
                                            }
                                        }
                                    });
                                }
                            }
                            else {
                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.LogScreen, "连续两次绑定相同内容");
                            }
                        }
                    }
                    catch (Exception ex) {
                        // Parsing or binding errors are logged together with the raw reply, and
                        // the reply is still returned.
                        LogHelper.WriteErrorLog("QueryStudentArrangementListByTypeIdAndCoursecode.isoim()", 1, ex, reStr, false);
                    }
                }
            }
            #endregion
            return reStr;
        }

    }
}
