/*
 * Shows or hides the shared Chromium browser control held in WebBrowserData. Hiding it also moves
 * the camera control to the centre of ClientMain.wb, and showing it leaves the camera where it is.
 */
namespace JaltaVio.OTSClient.OTSControls.BrowserCode.OTSWebBrowserModules
{
    using static JaltaVio.OTSClient.AppStatic.BaseForm;
    using JaltaVio.OTSClient.OTSControls.CameraPlayerCode;
    using JaltaVio.OTSClient.Utils;
    using CefSharp.WinForms;

    public class WebBrowserAppAction
    {
        public static void HideWebBrowser()
        {
            WebBrowserData.ChromeBrowser.Hide();

            // This is integer centring. For example, a 600-high container and a 200-high camera
            // control give Top = (600 - 200) / 2 = 200. Left uses the widths in the same way.
            CameraData.OTSCameraPlayer.CameraControl.Top = (ClientMain.wb.Height - CameraData.OTSCameraPlayer.CameraControl.Height) / 2;
            CameraData.OTSCameraPlayer.CameraControl.Left = (ClientMain.wb.Width - CameraData.OTSCameraPlayer.CameraControl.Width) / 2;
        }
        public static void ShowWebBrowser()
        {
            WebBrowserData.ChromeBrowser.Show();
        }
    }
}
