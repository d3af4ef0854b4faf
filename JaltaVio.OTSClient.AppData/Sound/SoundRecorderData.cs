/*
 * Holds static audio recording state: whether the session has audio questions, the list of input
 * devices and the chosen device. devices and SelectedSoundData are public fields, so any code can
 * replace them.
 */
using System.Collections.Generic;
using JaltaVio.OTSClient.Model.App.AppModel.SoundRecorder;

namespace JaltaVio.OTSClient.AppData
{
    public class SoundRecorderData
    {
        /// <summary>
        /// 是否当前场次有音频题
        /// </summary>
        public static bool IsHaveSoundQus { get; set; } = false;
        /// <summary>
        /// 声音设备
        /// </summary>
        public static List<SoundInputDeviceInfo> devices = new List<SoundInputDeviceInfo>();

        /// <summary>
        /// 当前选择的设备
        /// </summary>
        public static SoundInputDeviceInfo SelectedSoundData = new SoundInputDeviceInfo();
    }
}
