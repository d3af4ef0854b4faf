/*
 * Binds the 32-bit and 64-bit native face detectors, both cdecl, the 32-bit export by its C++
 * decorated name. Each takes a result buffer, pixel pointer, width, height and row step, and
 * returns a result pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace JaltaVio.OTSClient.Business.CameraPlayerCode
{
    public class DetectFaceResourceReference
    {
        [DllImport("facedetectionx86.dll", EntryPoint = "?facedetect_cnn@@YAPAHPAE0HHH@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr facedetect_cnn(IntPtr result_buffer, IntPtr rgb_image_data, int width, int height, int step);


        [DllImport("facedetectionx64.dll", EntryPoint = "facedetect_cnn", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr facedetect_cnn64(IntPtr result_buffer, IntPtr rgb_image_data, int width, int height, int step);
    }
}
