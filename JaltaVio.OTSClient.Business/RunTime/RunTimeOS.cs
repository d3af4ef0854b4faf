/*
 * Decides whether the client is running in a virtual machine by collecting hardware and OS
 * descriptions and searching them for keys held in CheckList.VOSList. pcInfo fills a static,
 * process-wide list of labelled strings from MachineInfo once and returns the cached list on later
 * calls. IsExistOS appends that list to CheckList.osInfoList, searches every entry for every key
 * without regard to case, and writes the outcome to the "checkVOS" check item. Check and Do are
 * not supported and always throw.
 */
using JaltaVio.OTSClient.AppData;
using static JaltaVio.OTSClient.AppData.ApiMap;

using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using MachineInfo = JaltaVio.OTSClient.Business.ComputerInfo.MachineInfo;


namespace JaltaVio.OTSClient.Business.RunTime
{
    public class RunTimeOS : IRunTime
    {
        public bool Check()
        {
            // This runtime supports only IsExistOS; calling Check always throws.
            throw new NotSupportedException();
        }
        private List<string> osInfoList = new List<string>();
        /// <summary>
        /// Static, so every RunTimeOS instance shares one collection of machine descriptions.
        /// </summary>
        public static List<string> pcinfoList = new List<string>();
        public static List<string> pcInfo()
        {
            try
            {
                
                // A non-empty list is returned without querying again, so the values always
                // reflect the first successful or partial collection.
                if (!pcinfoList.Any())
                {
                    Stopwatch sw = new Stopwatch();
                    StringBuilder sbWatch = new StringBuilder();
                    //主板序列号
                    sw.Start();
                    // Each entry is a Chinese label, a colon and the MachineInfo value; IsExistOS
                    // searches the whole string, label included. Every query below is timed
                    // separately with the same stopwatch.
                    pcinfoList.Add("主板序列号:" + MachineInfo.GetBIOSSerialNumber());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("主板序列号:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //MAC
                    sw.Restart();
                    pcinfoList.Add("获取网卡地址:" + MachineInfo.GetNetCardMACAddress());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("获取网卡地址:{0}", new object[] { sw.ElapsedMilliseconds }));
                    //CPU编号
                    sw.Restart();
                    pcinfoList.Add("获得CPU编号:" + MachineInfo.GetCPUID());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("获得CPU编号:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //硬盘序列号
                    sw.Restart();
                    pcinfoList.Add("获取硬盘序列号:" + MachineInfo.GetHardDiskSerialNumber());

                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("获取硬盘序列号:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //硬盘信息
                    sw.Restart();
                    pcinfoList.Add("硬盘信息:" + MachineInfo.GetDiskInfo());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("硬盘信息:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //网卡mac地址
                    sw.Restart();
                    pcinfoList.Add("获取网卡硬件地址:" + MachineInfo.GetMacAddress());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("获取网卡硬件地址:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //用户名
                    sw.Restart();
                    pcinfoList.Add("操作系统的登录用户名:" + MachineInfo.GetUserName());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("操作系统的登录用户名:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //计算机名
                    sw.Restart();
                    pcinfoList.Add("获取计算机名:" + MachineInfo.GetComputerName());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("获取计算机名:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //操作系统类型
                    sw.Restart();
                    // The monitor-system value and the system type are joined with no separator
                    // between them.
                    pcinfoList.Add("操作系统类型:" + MachineInfo.GetMonitorSystem().ToString() + MachineInfo.GetSystemType());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("操作系统类型:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //.NetFramework版本
                    sw.Restart();
                    pcinfoList.Add(".NetFramework版本:" + MachineInfo.GetNetFramewrokVer());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("NetFramework版本:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //物理内存大小
                    sw.Restart();
                    pcinfoList.Add("物理内存:" + MachineInfo.GetPhysicalMemory());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("物理内存:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //显卡PNPDeviceID
                    sw.Restart();
                    pcinfoList.Add("显卡PNPDeviceID:" + MachineInfo.GetVideoPNPID());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("显卡PNPDeviceID:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //cpu名称
                    sw.Restart();
                    pcinfoList.Add("CPU名称信息:" + MachineInfo.GetCPUName());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("CPU名称信息:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //主板制造厂商
                    sw.Restart();
                    pcinfoList.Add("主板制造厂商:" + MachineInfo.GetBoardManufacturer());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("主板制造厂商:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //主板编号
                    sw.Restart();
                    pcinfoList.Add("主板编号:" + MachineInfo.GetBoardID());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("主板编号:{0}", new object[] { sw.ElapsedMilliseconds }));

                    //主板型号
                    sw.Restart();
                    pcinfoList.Add("主板型号:" + MachineInfo.GetBoardType());
                    sw.Stop();
                    sbWatch.AppendLine(Ext.StrFormat("主板型号:{0}", new object[] { sw.ElapsedMilliseconds }));
                }
                return pcinfoList;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("pcInfo()", 5, ex);
                // Entries gathered before the failure stay, followed by the "pcinfo error" marker;
                // since the list is then non-empty, later calls return it without trying again.
                pcinfoList.Add("pcinfo error");
                return pcinfoList;
            }

        }
        bool firstInsert = true;

        public bool IsExistOS()
        {
            WriteGloablLogParam writeGloablLogParam = new WriteGloablLogParam("RunTimeOS.IsExistOS()");
            // While this check runs, the item's state is SelfCheck and is replaced by Success or
            // CheckFaild below.
            var vosRun = CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkVOS");
            vosRun.UserName = MachineInfo.GetUserName();
            vosRun.OccerTime = AppConfigData.globalDateTime.ToString();
            vosRun.CheckState = EnumCheckState.SelfCheck;

            //3.1 是否存在虚拟机软件
            try
            {
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "IsExistOS开始加载", null);
              
                // Keys come from CheckList.VOSList; if it is empty, nothing can match and the
                // check ends with Success.
                var noVosNamelist = CheckList.VOSList.Select(p => p.VOSKey).ToList();
                osInfoList.Clear();

                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.EndEngine, "服务端传过来的虚拟机信息", null,new GlobalLogParamModel("name",noVosNamelist));

                // The cached machine info is appended to the shared list, so on a match it is kept
                // for logging, and a later call then appends it again after the earlier copy.
                CheckList.osInfoList.AddRange(pcInfo());

                firstInsert = false;
                // Every entry is tested against every key with a case-insensitive substring
                // search. For example, key "abc" matches the entry "CPU名称信息:xABCx", and the first
                // hit ends the search.
                for (int i = 0; i < CheckList.osInfoList.Count; i++)
                {
                    var result = false;
                    for (int j = 0; j < noVosNamelist.Count; j++)
                    {
                        result = CheckList.osInfoList[i].IndexOf(noVosNamelist[j], StringComparison.OrdinalIgnoreCase) >= 0;
                        if (result)
                        {
                            vosRun.Reason = "软件在虚拟机内运行";
                            vosRun.CheckState = EnumCheckState.CheckFaild;
                            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "本地环境属于虚拟机环境", null,
                                new GlobalLogParamModel("isExistVarm", result),
                                new GlobalLogParamModel("CheckList.osInfoList", CheckList.osInfoList));
                            // A true result means a virtual machine was detected, the opposite
                            // sense of a passed check, while the item records CheckFaild.
                            return true;
                        }
                    }
                } 
                // With no match the shared list is emptied, so the next call starts from only the
                // cached machine info.
                CheckList.osInfoList.Clear();
                vosRun.Reason = "软件不在虚拟机内运行";
                vosRun.CheckState = EnumCheckState.Success;
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "IsExistOS()结束运行", null,new GlobalLogParamModel("CheckList.osInfoList",CheckList.osInfoList) );
                return false;
                

            }
            catch (Exception e)
            {
                // An exception is treated as no virtual machine: the list is emptied, the item is
                // set to Success and false is returned.
                CheckList.osInfoList.Clear();
                vosRun.Reason = "软件不在虚拟机内运行";
                vosRun.CheckState = EnumCheckState.Success;
                LogHelper.WriteErrorLog("IsExistOS()", 5, e);
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "IsExistOS()出现异常", e, new GlobalLogParamModel("CheckList.osInfoList",CheckList.osInfoList));
                return false;
            }
        }
        public bool Do()
        {
            // Calling Do always throws; this runtime only offers IsExistOS.
            throw new NotSupportedException();
        }
       
    }
}
