// 替身：ffmpeg.exe（Windows 版 ffmpeg，随程序放在 exe 旁，RecVideo 用它把录像的图片合成视频）。
// 同样的参数交给本机 PATH 上的 ffmpeg（Debian 的 ffmpeg）；参数里 Windows 的路径分隔符 \ 换成 /；
// 程序在隐藏的窗口里运行它，故只让 ffmpeg 输出错误（-loglevel error）；退出码照原样交回
using System;
using System.Diagnostics;
using System.Linq;

namespace FFmpeg
{
    static class Program
    {
        static int Main(string[] args)
        {
            var arguments = "-loglevel error " + string.Join(" ", args.Select(a => "\"" + a.Replace('\\', '/').Replace("\"", "\\\"") + "\""));
            using (var p = Process.Start(new ProcessStartInfo("ffmpeg", arguments) { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
