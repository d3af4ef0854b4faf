/*
 * Holds static screen-check and temporary-answer-save state shared across forms: a first-run flag,
 * the full-screen notice form, a screen-size error flag, and the time and data of the last temp
 * save.
 */
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Model.App.MemoryFileModel;
using System;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.AppData
{
    public static class AppDataTemp
    {
        /// <summary>
        /// 是否是第一次截屏
        /// </summary>
        public static bool isFirstRunScreenCheck { get; set; }
        /// <summary>
        /// 全屏提示
        /// </summary>
        public static Form frmblak { get; set; }
        /// <summary>
        /// Null until the first temp save is recorded.
        /// </summary>
        public static DateTime? lastTempSave { get; set; }
        public static string lastTempSaveReData { get; set; }
        /// <summary>
        /// 屏幕大小是否有问题
        /// </summary>
        public static bool isScreenSizeError { get; set; }

        static AppDataTemp()
        {
        }
    }
}
