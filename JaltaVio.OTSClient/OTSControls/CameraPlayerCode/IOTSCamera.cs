using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JaltaVio.OTSClient.Model.App.AppModel.CameraPlayer;

namespace JaltaVio.OTSClient.OTSControls.CameraPlayerCode
{
    /// <summary>
    /// 出现人脸
    /// </summary>
    public delegate void HaveFace(object sender, FaceData fd);

    /// <summary>
    /// 出现多张人脸
    /// </summary>
    public delegate void HaveManyFace(object sender, FaceData fd);

    /// <summary>
    /// 没有人脸
    /// </summary>
    public delegate void HaveNoFace(object sender, FaceData fd);

    /// <summary>
    /// 非本人
    /// </summary>
    public delegate void NotMyselfCheck(object sender, FaceData fd);

    /// <summary>
    /// 拍照完成(照片Base64)
    /// </summary>
    public delegate void TackPhoto(object sender, string ImageBase64);

    /// <summary>
    /// 录像完成(录像文件)
    /// </summary>
    public delegate void GetRecStr(object sender, string RecStr);

    /// <summary>
    /// 录像状态
    /// </summary>
    public enum enumCameraRecState
    {
        开始录像,
        结束录像,
        完成录像
    }

    /// <summary>
    /// 录音状态
    /// </summary>
    public enum enumSoundRecState
    {
        未开始,
        开始录音,
        结束录音
    }

    /// <summary>
    /// 摄像头类型：G 一般，W 白名单，B 黑名单
    /// </summary>
    public enum enumCameraType
    {
        G,
        W,
        B
    }

    /// <summary>
    /// 摄像头控件(control_OTSCameraPlayer / control_OTSCameraPlayerV2)
    /// </summary>
    public interface IOTSCamera
    {
        UserControl CameraControl { get; set; }
        string CameraName { get; set; }
        bool IsShow { get; set; }
        bool IsLiveCheck { get; set; }
        bool IsFaceDetect { get; set; }
        int SelectVideoIndex { get; set; }
        int EnhanceLevel { get; set; }
        int RefreshInterval { get; set; }
        DateTime? HaveNoFaceStartTime { get; set; }
        int HaveNoFaceCheckRefreshInterval { get; set; }
        FaceData NowFaceData { get; set; }
        enumCameraRecState CameraRecState { get; set; }
        enumSoundRecState SoundRecState { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }

        event HaveManyFace HaveManyFaceData;
        event HaveNoFace HaveNoFaceData;
        event NotMyselfCheck NotMyselfCheckData;
        event TackPhoto FinishTackPhoto;
        event GetRecStr FinishRec;

        void HaveFaceDataFun(FaceData fd);
        void HaveManyFaceDataFun(FaceData fd);
        void HaveNoFaceDataFun(FaceData fd);
        void NotMyselfCheckDataFun(FaceData fd);
        void TakePhoto();
        void RemoveTakePhoto();
        Bitmap GetCurrentVideoFrame();
        List<VideoInfo> GetVideoList();
        bool PlayVideo(int? selectedIndex);
        void CloseCamera();
        void HideCamera();
    }
}
