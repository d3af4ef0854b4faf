/*
 * Groups one user's log record, their log entries and their camera records; only the camera list
 * starts empty, and the others start null.
 */
namespace JaltaVio.OTSClient.Model.SQLite.appLogDB
{
    using System.Collections.Generic;

    public class AllLogInfo
    {
        public ots_tab_log_userInfo LogUserInfo { get; set; }//用户信息

        public List<ots_tab_log_loginfo> LogInfo { get; set; }//日志列表

        public List<ots_tab_log_userCameraInfo> cameraInfo { get; set; } = new List<ots_tab_log_userCameraInfo>();//摄像头信息
    }
}
