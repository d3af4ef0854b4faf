// 替身：cmd.exe（Windows 的命令行）。程序启动它，把命令一行行写进它的标准输入（"tasklist &&exit"、
// "taskkill -f -t -im "name.exe"  &&exit"）。这里执行三种命令：tasklist 按 tasklist 的格式列出本机正在运行的进程
// （两行表头，然后一个进程一行 "<进程名>.exe  <PID> ..."），taskkill 交给旁边的 taskkill.exe 替身，exit 结束；
// 别的命令与 Windows 上找不到的程序一样答"不是内部或外部命令"
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Cmd
{
    static class Program
    {
        static int Main()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                foreach (var command in line.Split('&').Select(c => c.Trim()).Where(c => c.Length > 0))
                {
                    string name = command.Split(' ')[0].ToLowerInvariant();
                    if (name == "exit") return 0;
                    if (name == "tasklist") TaskList();
                    else if (name == "taskkill") TaskKill(command.Substring(name.Length));
                    else Console.WriteLine($"'{name}' is not recognized as an internal or external command,\r\noperable program or batch file.");
                }
            }
            return 0;
        }

        static void TaskList()
        {
            Console.WriteLine();
            Console.WriteLine("Image Name                     PID Session Name        Session#    Mem Usage");
            Console.WriteLine("========================= ======== ================ =========== ============");
            foreach (var p in Process.GetProcesses().OrderBy(p => p.Id))
            {
                try
                {
                    Console.WriteLine($"{p.ProcessName + ".exe",-25} {p.Id,8} {"Console",-16} {p.SessionId,11} {p.WorkingSet64 / 1024,10:N0} K");
                }
                catch (InvalidOperationException) { } // 列出后已退出
            }
        }

        static void TaskKill(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "taskkill.exe");
            using (var p = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                Console.Write(p.StandardOutput.ReadToEnd());
                p.WaitForExit();
            }
        }
    }
}
