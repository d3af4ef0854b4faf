namespace JaltaVio.OTSClient.Model.App.AppModel.SoundRecorder
{
    /// <summary>
    /// 声音输入设备
    /// </summary>
    public class SoundInputDeviceInfo
    {
        /// <summary>
        /// DeviceNumber is an int and defaults to 0, so an unset item and device 0 look the same.
        /// ID and FriendlyName start null.
        /// </summary>
        public string ID { get; set;}
        public int DeviceNumber { get; set; }
        public string FriendlyName { get; set; }
    }

    /// <summary>
    /// 声音服务器端返回
    /// </summary>
    public class SoundServerUrlData
    {    /// <summary>
         /// 声音录取次数
         /// </summary>
        public int studentSoundRecordingQuestionAnswerTimes { get; set; }
        /// <summary>
        /// URL
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 声音资料序们
        /// </summary>
        public string soundId { get; set; }
    }
}
