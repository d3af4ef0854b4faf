// 替身：taskkill.exe（Windows 结束进程的程序）。程序这样调用它：exitApp 与 AppHelper 传 "/PID n /F"，
// cmd.exe 替身把 KillProcessByCmd 写的 "taskkill -f -t -im "name.exe"" 交给它。
// 结束本机的这些进程：/PID 按进程号，/IM 按映像名（进程名加 .exe，不分大小写），/T 连同其子进程（读 /proc 的父进程号）
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TaskKill
{
    static class Program
    {
        static int Main(string[] args)
        {
            var targets = new List<Process>();
            bool tree = false;
            for (int i = 0; i < args.Length; i++)
            {
                string option = args[i].TrimStart('/', '-').ToUpperInvariant();
                if (option == "T") tree = true;
                else if (option == "PID" && i + 1 < args.Length)
                {
                    try { targets.Add(Process.GetProcessById(int.Parse(args[++i]))); }
                    catch (ArgumentException) { Console.WriteLine($"ERROR: The process \"{args[i]}\" not found."); }
                }
                else if (option == "IM" && i + 1 < args.Length)
                {
                    string image = args[++i];
                    var found = Process.GetProcesses().Where(p => string.Equals(p.ProcessName + ".exe", image, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (!found.Any()) Console.WriteLine($"ERROR: The process \"{image}\" not found.");
                    targets.AddRange(found);
                }
            }
            if (!targets.Any()) return 128;
            foreach (var p in targets)
            {
                if (tree) foreach (var child in Children(p.Id)) Kill(child);
                Kill(p);
            }
            return 0;
        }

        static void Kill(Process p)
        {
            try
            {
                int pid = p.Id;
                p.Kill();
                Console.WriteLine($"SUCCESS: The process with PID {pid} has been terminated.");
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
            {
                Console.WriteLine($"ERROR: The process with PID {p.Id} could not be terminated. {ex.Message}");
            }
        }

        /// <summary>/proc/&lt;pid&gt;/stat 的第四项是父进程号</summary>
        static IEnumerable<Process> Children(int pid)
        {
            foreach (var dir in Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(d => d.All(char.IsDigit)))
            {
                string stat;
                try { stat = File.ReadAllText($"/proc/{dir}/stat"); } catch (IOException) { continue; }
                if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] != pid.ToString()) continue;
                Process child;
                try { child = Process.GetProcessById(int.Parse(dir)); } catch (ArgumentException) { continue; }
                foreach (var grandChild in Children(child.Id)) yield return grandChild;
                yield return child;
            }
        }
    }
}
