/*
 * Runs face detection in a loop driven through shared memory-mapped files, so another process can
 * feed camera frames and read back results. It waits until a config object can be read, then
 * starts a watchdog task that ends this process on request or when the master process is gone. The
 * main loop detects faces once per new frame id, writes the result as JSON, and refreshes the
 * config before sleeping.
 */
using JaltaVio.OTSClient.Model.App.MemoryFileModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.Business.CameraPlayerCode
{
    public class ProcessDetectFace
    {
        public static void StartDetect()
        {
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectConfig", "DefaultGroup");
            MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrame", "DefaultGroup");
            MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrameBitmap", "DefaultGroup");
            MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectData", "DefaultGroup");
            OTS_FaceDetectConfigModel configdata = null;
            // Polls every 100 ms; nothing else starts until a config object can be read.
            while(configdata == null)
            {
                configdata = MemoryMappedFilesHelper.ReadMemoryFiles<OTS_FaceDetectConfigModel>("OTS_FaceDetectConfig");
                var sleep = 100;
                System.Threading.Thread.Sleep(sleep);
            }
            // The watchdog reads the same configdata instance the main loop updates, so suicide or
            // masterPId changes reach it within about a second.
            Task.Run(() =>
            {
                while (true)
                {
                    try
                    {
                        if (configdata.suicide)
                        {
                            Environment.Exit(0);
                        }
                        // GetProcessById throws when no process has that id, which lands in the
                        // catch and exits.
                        var fpo = System.Diagnostics.Process.GetProcessById(configdata.masterPId);
                        if (fpo == null)
                        {
                            Environment.Exit(0);
                        }
                    }
                    catch 
                    {
                        Environment.Exit(0);
                    }
                    System.Threading.Thread.Sleep(1000 * 1);
                }
            });
            var prefFrameModel = new OTS_FaceDetectDataModel();
            while (true)
            {
                try
                {
                    // While paused no frames are read, but the config below is still refreshed.
                    if (!configdata.pause)
                    {
                    var cameraframe = MemoryMappedFilesHelper.ReadMemoryFiles<OTS_CameraFrameModel>("OTS_CameraFrame");
                    var cameraframeBitmap = MemoryMappedFilesHelper.ReadMemoryFiles<System.Drawing.Bitmap>("OTS_CameraFrameBitmap");
                    if (cameraframe != null && !cameraframe.isDetect && cameraframeBitmap != null)
                    {
                            // Detection runs once per frame id; a repeated id rewrites the
                            // previous result.
                            if(prefFrameModel.frameId != cameraframe.frameId)
                            {
                                var faceTeaeList = DetectFace.AutoFaceDetect(cameraframeBitmap);
                                var ot_fdm = new OTS_FaceDetectDataModel() { detectData = faceTeaeList, detectState = true, frameId = cameraframe.frameId };
                                prefFrameModel = ot_fdm;
                                MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectData", ot_fdm.ToJson());
                            }
                            else 
                            {
                                MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectData", prefFrameModel.ToJson());
                            }
                            
                        }
                    }
                    var newconfigData = MemoryMappedFilesHelper.ReadMemoryFiles<OTS_FaceDetectConfigModel>("OTS_FaceDetectConfig");
                    if (newconfigData != null)
                    {
                        // Fields are copied into the existing object, keeping the watchdog's
                        // captured reference current.
                        configdata.detectInterval = newconfigData.detectInterval;
                        configdata.suicide = newconfigData.suicide;
                        configdata.masterPId = newconfigData.masterPId;
                        configdata.pause = newconfigData.pause;
                    }
                }
                catch (Exception e)
                {
                    // Errors are printed and the loop continues after the normal sleep.
                    System.Console.WriteLine(e.Message);
                }
                System.Threading.Thread.Sleep(configdata.detectInterval);
            }
        }
    }
}
