/*
 * Reacts to route names reported by the page and stores each one in WebBrowserData.NowRouteName.
 * On EXAM it starts face extraction and the temp save, and on any other route it stops the temp
 * save. On LOGIN it also calls ClientSession.UnInitTIM.
 */
namespace JaltaVio.OTSClient.OTSControls.BrowserCode
{
    using JaltaVio.OTSClient.OTSControls.BrowserCode.OTSWebBrowserModules;
    using JaltaVio.OTSClient.OTSControls.CameraPlayerCode;
    using JaltaVio.OIM.SDK.Client.Facade;
    using JaltaVio.OTSClient.Update;
    public class WebBrowserPageChange
    {

        public static void PageChange(string nowPage)
        {

            WebBrowserData.NowRouteName = nowPage;
            // This is an exact, case-sensitive string comparison.
            if (nowPage == "EXAM")
            {
                CameraCheckFace.StartRunFaceExtractByBasePhoto();
                WebBrowserPoll.StartAppTempSave();
            }
            else
            {
                // This runs on every route other than EXAM, so leaving the exam page always stops
                // the temp save.
                WebBrowserPoll.StopAppTempSave();
            }
            if (nowPage == "LOGIN")
            {
                //清理IMSDK
                ClientSession.UnInitTIM();
            }

        }

    }
}
