/*
 * Step-by-step tracing through the log4net logger "AssistLog", gated by IsGlobalLogMode. Each
 * traced method creates one WriteGloablLogParam, and each of its entries carries a shared guid,
 * the location, a step number that rises with every entry, a note, the call chain, and optional
 * exception and parameter data serialised as JSON. The gate comes either from the IsGlobalLogMode
 * app setting or from the count and time window in GlobalLogKey.
 */
using JaltaVio.OTSClient.Utils.Json;
using log4net;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.Text;

namespace JaltaVio.OTSClient.Utils.GlobalLog
{
    #region 日志全局开启模式
    /// <summary>
    /// 日志全局开启模式
    /// </summary>
    public static class GlobalLogHelper {
        /// <summary>
        /// 日志输出
        /// </summary>
        public static ILog OpLog = LogManager.GetLogger("AssistLog");
        public static string logKeyFileName { get; private set; } = "OTSClient.otsglc";
        /// <summary>
        /// Starts false, and while false WriteGloablLog writes nothing.
        /// </summary>
        public static bool IsGlobalLogMode { get; private set; } = false;
        public static GlobalLogKeyModel GlobalLogKey { get; private set; } = new GlobalLogKeyModel();

        public static void initGlobalLogMode()
        {
            try
            {
                // Only the exact, case-sensitive value "true" enables logging; a missing key reads
                // as "" and disables it.
                IsGlobalLogMode = AppHelper.GetAppSettingsValue("IsGlobalLogMode") == "true";
            }
            catch
            {

            }
        }

        private static void setIsGlobalLogMode()
        {
            bool logMode = false;
            try
            {
                // Enabled only when nowCount is at most planCount and the current time lies within
                // the inclusive plan window. The default model has MinValue for both times, so it
                // yields false.
                if (GlobalLogKey != null &&
                    GlobalLogKey.nowCount <= GlobalLogKey.planCount &&
                    DateTime.Now >= GlobalLogKey.planStartTime &&
                    DateTime.Now <= GlobalLogKey.planEndTime)
                {
                    logMode = true;
                }
            }
            catch
            {
            }
            IsGlobalLogMode = logMode;
        }

        public static void WriteGloablLog(WriteGloablLogParam glp, NowGlobalLogState nowState, string note = "", Exception ex = null, params GlobalLogParamModel[] inOutput)
        {
            if (IsGlobalLogMode)
            {
                StringBuilder logMsg = new StringBuilder();
                // Prefixing every line with the guid groups all entries of one
                // WriteGloablLogParam. Reading step increments it, so successive entries show 0,
                // 1, 2 and so on.
                logMsg.AppendLine($"{glp.guid} Where:{glp.where}");
                logMsg.AppendLine($"{glp.guid} NowState :{nowState.ToString()}; Step :{glp.step}; Note :{note};");
                logMsg.AppendLine($"{glp.guid} StackTrace :{GetStackTraceModelName()}");
                if (ex != null)
                {
                    logMsg.AppendLine($"{glp.guid} Exception :{ex.ToJson()}");
                }
                foreach (var item in inOutput)
                {
                    // Each parameter is serialised separately, so one that fails shows this
                    // placeholder without losing the rest of the entry.
                    string outputParam = "Parameter serialization failed";
                    try
                    {
                        outputParam = item.paramValue.ToJson();
                    }
                    catch
                    {
                    }
                    logMsg.AppendLine($"{glp.guid} {item.paramKey}:{outputParam}");
                }
                OpLog.Info(logMsg.ToString());
            }
            else
            {
                inOutput = null;
            }
        }

        /// <summary>
        /// 获取方法调用栈
        /// </summary>
        private static string GetStackTraceModelName()
        {
            // Starts at frame 1 to skip this method and stops at the first frame with no IL
            // offset. The chain is outermost first: frames WriteGloablLog, GetProcessByCmd and Run
            // give "Run()->GetProcessByCmd()->WriteGloablLog()". The exclusion test is a substring
            // match, so a method named Write is dropped as well.
            var st = new System.Diagnostics.StackTrace();
            var sf = st.GetFrames();
            var pages = @"ResponseWrite,ResponseWriteError,";
            string stackTrace = string.Empty;
            string methonName = string.Empty;
            for (int i = 1; i < sf.Length; ++i)
            {
                if (-1 == sf[i].GetILOffset())
                    break;
                methonName = sf[i].GetMethod().Name;
                if (!pages.Contains(methonName))
                    stackTrace = methonName + "()->" + stackTrace;
            }
            sf = null;
            methonName = null;
            pages = null;
            return stackTrace.TrimEnd(new char[] { '-', '>' }); ;
        }

        /// <summary>
        /// 取得要检测的配置项
        /// </summary>
        /// <returns>返回配置项对应Const的常量名</returns>
        public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
        {
            // The body must be a member access, so () => Settings.Port gives "Port". Any other
            // expression throws InvalidCastException.
            MemberExpression expressionBody = (MemberExpression)memberExpression.Body;
            return expressionBody.Member.Name;
        }
    }

    public class WriteGloablLogParam
    {
        public WriteGloablLogParam(string _where)
        {
            where = _where;
            // Each instance gets a new guid, so one instance should be used per traced call.
            guid = Guid.NewGuid().ToString();
        }
        public string where { get; private set; }
        public string guid { get; private set; }
        private int _step;
        public int step {
            get {
                // The getter post-increments, so the first read returns 0 and every read,
                // including one for display, advances the counter.
                return _step++;
            }
        }

        public void WriteGloablLog(NowGlobalLogState nowState, string note = "", Exception ex = null, params GlobalLogParamModel[] inOutput)
        {
            GlobalLogHelper.WriteGloablLog(this, nowState, note, ex, inOutput);
        }
    }

    public class GlobalLogParamModel
    {
        public GlobalLogParamModel(string _paramKey, object _paramValue)
        {
            paramKey = _paramKey;
            paramValue = _paramValue;
        }
        public string paramKey { get; set; }
        public object paramValue { get; set; }
    }

    public class GlobalLogKeyModel
    {
        public int planCount { get; set; }
        public int nowCount { get; set; }
        public DateTime planEndTime { get; set; }
        public DateTime planStartTime { get; set; }
    }
    #endregion
}
