// 界面图片资源（原图缺失，Resources/ 下为同尺寸的空白占位图）
namespace JaltaVio.OTSClient.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("JaltaVio.OTSClient.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap checkUpdate_NoUPdate_active => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkUpdate_NoUPdate_active");
        internal static global::System.Drawing.Bitmap checkUpdate_NoUPdate_hover => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkUpdate_NoUPdate_hover");
        internal static global::System.Drawing.Bitmap checkUpdate_NoUPdate_normal => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkUpdate_NoUPdate_normal");
        internal static global::System.Drawing.Bitmap checkUpdate_UPdate_active => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkUpdate_UPdate_active");
        internal static global::System.Drawing.Bitmap checkUpdate_UPdate_hover => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkUpdate_UPdate_hover");
        internal static global::System.Drawing.Bitmap checkUpdate_UPdate_normal => (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkUpdate_UPdate_normal");
        internal static global::System.Drawing.Bitmap liveCheckViewer => (global::System.Drawing.Bitmap)ResourceManager.GetObject("liveCheckViewer");
        internal static global::System.Drawing.Bitmap search => (global::System.Drawing.Bitmap)ResourceManager.GetObject("search");
        internal static global::System.Drawing.Bitmap selectSchoolCheckedBtn => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectSchoolCheckedBtn");
        internal static global::System.Drawing.Bitmap selectSchoolClearTxtBtnHover => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectSchoolClearTxtBtnHover");
        internal static global::System.Drawing.Bitmap selectSchoolClearTxtBtnNormal => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectSchoolClearTxtBtnNormal");
        internal static global::System.Drawing.Bitmap selectSchoolInsertTxtBorder => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectSchoolInsertTxtBorder");
        internal static global::System.Drawing.Bitmap selectSchoolSideBarBG_circleBlue => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectSchoolSideBarBG_circleBlue");
        internal static global::System.Drawing.Bitmap selectSchoolSideBarBG_circleNormal => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectSchoolSideBarBG_circleNormal");
        internal static global::System.Drawing.Bitmap selectedSchoolChangeBtnActive => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolChangeBtnActive");
        internal static global::System.Drawing.Bitmap selectedSchoolChangeBtnDisable => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolChangeBtnDisable");
        internal static global::System.Drawing.Bitmap selectedSchoolChangeBtnHover => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolChangeBtnHover");
        internal static global::System.Drawing.Bitmap selectedSchoolChangeBtnNormal => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolChangeBtnNormal");
        internal static global::System.Drawing.Bitmap selectedSchoolConfirmBtnActive => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolConfirmBtnActive");
        internal static global::System.Drawing.Bitmap selectedSchoolConfirmBtnDisable => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolConfirmBtnDisable");
        internal static global::System.Drawing.Bitmap selectedSchoolConfirmBtnHover => (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectedSchoolConfirmBtnHover");
        internal static global::System.Drawing.Bitmap 关闭 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("关闭");
        internal static global::System.Drawing.Bitmap 加载_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("加载_灰");
        internal static global::System.Drawing.Bitmap 加载_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("加载_红");
        internal static global::System.Drawing.Bitmap 加载_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("加载_绿");
        internal static global::System.Drawing.Bitmap 加载_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("加载_蓝");
        internal static global::System.Drawing.Bitmap 已通过 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("已通过");
        internal static global::System.Drawing.Bitmap 待检测 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("待检测");
        internal static global::System.Drawing.Bitmap 摄像头_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("摄像头_灰");
        internal static global::System.Drawing.Bitmap 摄像头_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("摄像头_红");
        internal static global::System.Drawing.Bitmap 摄像头_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("摄像头_绿");
        internal static global::System.Drawing.Bitmap 摄像头_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("摄像头_蓝");
        internal static global::System.Drawing.Bitmap 显示器_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("显示器_灰");
        internal static global::System.Drawing.Bitmap 显示器_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("显示器_红");
        internal static global::System.Drawing.Bitmap 显示器_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("显示器_绿");
        internal static global::System.Drawing.Bitmap 显示器_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("显示器_蓝");
        internal static global::System.Drawing.Bitmap 有异常 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("有异常");
        internal static global::System.Drawing.Bitmap 检测中 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("检测中");
        internal static global::System.Drawing.Bitmap 程序服务_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("程序服务_灰");
        internal static global::System.Drawing.Bitmap 程序服务_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("程序服务_红");
        internal static global::System.Drawing.Bitmap 程序服务_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("程序服务_绿");
        internal static global::System.Drawing.Bitmap 程序服务_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("程序服务_蓝");
        internal static global::System.Drawing.Bitmap 网络环境_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("网络环境_灰");
        internal static global::System.Drawing.Bitmap 网络环境_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("网络环境_红");
        internal static global::System.Drawing.Bitmap 网络环境_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("网络环境_绿");
        internal static global::System.Drawing.Bitmap 网络环境_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("网络环境_蓝");
        internal static global::System.Drawing.Bitmap 运行程序_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("运行程序_灰");
        internal static global::System.Drawing.Bitmap 运行程序_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("运行程序_红");
        internal static global::System.Drawing.Bitmap 运行程序_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("运行程序_绿");
        internal static global::System.Drawing.Bitmap 运行程序_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("运行程序_蓝");
        internal static global::System.Drawing.Bitmap 远程桌面_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("远程桌面_灰");
        internal static global::System.Drawing.Bitmap 远程桌面_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("远程桌面_红");
        internal static global::System.Drawing.Bitmap 远程桌面_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("远程桌面_绿");
        internal static global::System.Drawing.Bitmap 远程桌面_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("远程桌面_蓝");
        internal static global::System.Drawing.Bitmap 通用_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("通用_灰");
        internal static global::System.Drawing.Bitmap 通用_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("通用_红");
        internal static global::System.Drawing.Bitmap 通用_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("通用_绿");
        internal static global::System.Drawing.Bitmap 通用_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("通用_蓝");
        internal static global::System.Drawing.Bitmap 重新启动 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("重新启动");
        internal static global::System.Drawing.Bitmap 键盘_灰 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("键盘_灰");
        internal static global::System.Drawing.Bitmap 键盘_红 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("键盘_红");
        internal static global::System.Drawing.Bitmap 键盘_绿 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("键盘_绿");
        internal static global::System.Drawing.Bitmap 键盘_蓝 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("键盘_蓝");
    }
}
