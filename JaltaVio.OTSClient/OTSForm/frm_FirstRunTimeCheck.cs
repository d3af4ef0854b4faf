/*
 * Runs the client's start-up environment checks on a worker thread and shows their progress as a
 * list of cards in a borderless, draggable window. The constructor builds a catalog of card
 * templates keyed by check name, state and errorType, registers nine entries in the shared
 * AppData.CheckList.checkItems and adds one card per entry. Load starts startCheck, which walks
 * the entries by orderBy; each check goes through setCheckItemTitle, which posts card and progress
 * updates to the UI thread. At 100%, label2_TextChanged picks goNext, which hides the form and
 * starts the main running check, or goRestart, which shows the restart button.
 */
using JaltaVio.OTSClient.AppCode;
using JaltaVio.OTSClient.AppData;
using static JaltaVio.OTSClient.AppStatic.BaseForm;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Business.RunTime;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.OTSControls.frm_FirstRunTimeCheckControls;
using JaltaVio.OTSClient.Service;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System.Threading;
using JaltaVio.OTSClient.Business.CameraPlayerCode;
using static JaltaVio.OTSClient.OTSControls.BrowserCode.WebBrowserData;
using JaltaVio.OTSClient.OTSControls.BrowserCode.OTSWebBrowserModules;
using JaltaVio.OTSClient.Model.SQLite.appLogDB;
using JaltaVio.OTSClient.Facade.OTSClientManageService;

namespace JaltaVio.OTSClient.OTSForm
{
    /// <summary>
    /// 首次运行时检查
    /// </summary>
    public partial class frm_FirstRunTimeCheck : frm_BaseForm
    {
        /// <summary>
        /// Context captured in the constructor; updates from the worker thread reach the controls
        /// through its Post, and posted callbacks run on the UI thread in the order they were
        /// posted, which keeps in-progress, result and progress updates in sequence.
        /// </summary>
        private SynchronizationContext _formPost;
        /// <summary>
        /// Catalog of card templates looked up by checkName, checkState and errorType; setCheckItem
        /// assigns a matching entry to a card instead of editing the card's fields. Entries are
        /// shared objects, so the checkProcess failure entry gets its detail list replaced at run
        /// time and keeps it.
        /// </summary>
        private List<CheckItemInfo> checkList = new List<CheckItemInfo>();
        /// <summary>
        /// Its token is passed to StartNew and checked at the start of the goNext and goRestart
        /// callbacks; once cancelled, a startCheck that has not begun is not run and those
        /// callbacks throw before touching the form.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Default factory, used once in Load to run startCheck off the UI thread.
        /// </summary>
        private TaskFactory taskFactory = new TaskFactory();
        private CancellationToken ct = default(CancellationToken);
        private RunTimeCheck rtc = new RunTimeCheck();
        /// <summary>
        /// Checker instances used by startCheck. The network, remote desktop, screen, camera and
        /// virtual machine lambdas call only these and set nothing on the entry themselves, so the
        /// result setCheckItemTitle reports is whatever the entry holds when the call returns.
        /// </summary>
        private RunTimeNetWork rtnw = new RunTimeNetWork();
        private RunTimeOS rtos = new RunTimeOS();
        private RunTimeRemoteDesktop rttd = new RunTimeRemoteDesktop();
        private RunTimeScreen rts = new RunTimeScreen();
        private RunTimeVirtualCamera rtvc = new RunTimeVirtualCamera();
        private RunTimeProcess rtp = new RunTimeProcess();
        /// <summary>
        /// When true, startCheck stops before starting the next entry; work already posted to the
        /// UI thread still runs.
        /// </summary>
        private bool goOut = false;

        /// <summary>
        /// Builds the form's data before it is shown: drag handlers, four blocks of templates (one
        /// per state, with several failure variants per check told apart by errorType), the nine
        /// checkItems entries, and one card per entry. The run order comes from the checkItems
        /// entries' orderBy, not from the orderBy set on the templates.
        /// </summary>
        public frm_FirstRunTimeCheck()
        {
            WriteGloablLogParam glp = new WriteGloablLogParam("frm_FirstRunTimeCheck()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "frm_FirstRunTimeCheck()构造函数开始加载", null);
            InitializeComponent();

            // Read after InitializeComponent: creating the first controls on this thread installs
            // the WinForms synchronization context, so Post here queues work onto this form's UI
            // thread.
            _formPost = SynchronizationContext.Current;
            ct = cts.Token;
            // Wheel events over the card list are handed to the custom scroll bar instead of being
            // handled by the panel.
            this.flowLayoutPanel1.MouseWheel += FlowLayoutPanel1_MouseWheel;
            // The form has no title bar, so dragging is wired to the form and to its large child
            // areas; all share one _mousePoint, which is always taken relative to the form's
            // client area whichever control was pressed.
            this.MouseMove += Form_MouseMove;
            this.MouseDown += Form_MouseDown;

            panel1.MouseMove += Form_MouseMove;
            panel1.MouseDown += Form_MouseDown;
            progressBar1.MouseMove += Form_MouseMove;
            progressBar1.MouseDown += Form_MouseDown;
            flowLayoutPanel1.MouseMove += Form_MouseMove;
            flowLayoutPanel1.MouseDown += Form_MouseDown;

            BackColor = Color.FromArgb(250, 251, 252);
            label2.ForeColor = Color.FromArgb(25, 140, 255);
            progressBar1.BackColor = Color.FromArgb(231, 236, 241);
            progressBar1.ForeColor = Color.FromArgb(85, 246, 205);

            // Templates for 等待检测, used for the initial cards. They are the first entries for each
            // name, so a lookup by name alone, as in setFormTitleText, returns one of them.
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.网络环境_灰,
                checkName = "checkNetwork",
                checkState = EnumCheckState.等待检测,
                orderBy=1,
                checkTitle = "网络环境",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkNetwork",des="计算机网络环境待检测"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.远程桌面_灰,
                checkName = "checkRemoteDesktop",
                checkState = EnumCheckState.等待检测,
                orderBy = 2,
                checkTitle = "远程桌面",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkRemoteDesktop",des="计算机是否开启远程桌面待检测"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.摄像头_灰,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.等待检测,
                orderBy = 6,
                checkTitle = "摄像头",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="计算机是否存在虚拟摄像头待检测"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.显示器_灰,
                checkName = "checkScreen",
                checkState = EnumCheckState.等待检测,
                orderBy=3,
                checkTitle = "显示器",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkScreen",des="计算机中是否存在多个显示器待检测"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.运行程序_灰,
                checkName = "checkProcess",
                checkState = EnumCheckState.等待检测,
                orderBy=7,
                checkTitle = "非法进程",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkProcess",des="计算机中是否存在非法进程待检测"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.键盘_灰,
                checkName = "checkKeyboard",
                checkState = EnumCheckState.等待检测,
                orderBy=9,
                checkTitle = "键盘检测",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkKeyboard",des="屏蔽键盘快捷键待检测"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.通用_灰,
                checkName = "checkVOS",
                checkState = EnumCheckState.等待检测,
                orderBy=8,
                checkTitle = "虚拟机",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkVOS",des="是否在虚拟机内运行待检测" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.程序服务_灰,
                checkName = "startService",
                checkState = EnumCheckState.等待检测,
                orderBy=4,
                checkTitle = "程序服务",
                checkDetialList=new List<CheckDetial>() {
                     new CheckDetial{ checkName="startService",des="加载程序服务待检测" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.待检测,
                checkIcon = Properties.Resources.加载_灰,
                checkName = "loadConfig",
                checkState = EnumCheckState.等待检测,
                orderBy=5,
                checkTitle = "配置服务",
                checkDetialList=new List<CheckDetial>() {
                     new CheckDetial{ checkName="loadConfig",des="加载配置服务待检测" }
                }
            });

            // Registers the checks to run in the shared list. orderBy here fixes the run order:
            // loadConfig, checkNetwork, startService, checkRemoteDesktop, checkProcess,
            // checkScreen, checkVOS, checkVirtualCamera, checkKeyboard. The progress bar maximum
            // and the percentage divisor both come from the list's Count, and GotoErrorLabel's
            // ranges refer to these numbers.
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkNetwork", CheckState = EnumCheckState.等待检测, isShow=true,orderBy=2 });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "loadConfig", CheckState = EnumCheckState.等待检测, orderBy=1,isShow=true });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "startService", CheckState = EnumCheckState.等待检测, isShow = true, orderBy = 3 });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkRemoteDesktop", CheckState = EnumCheckState.等待检测, isShow=true ,orderBy=4});
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkProcess", CheckState = EnumCheckState.等待检测, isShow=true , orderBy = 5 });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkScreen", CheckState = EnumCheckState.等待检测, isShow = true, orderBy = 6 });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkKeyboard", CheckState = EnumCheckState.等待检测, isShow = true, orderBy = 9 });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkVOS", CheckState = EnumCheckState.等待检测, isShow = true, orderBy = 7 });
            AppData.CheckList.checkItems.Add(new CheckComputerEntity { checkName = "checkVirtualCamera", CheckState = EnumCheckState.等待检测, isShow=true,orderBy=8 });

            // Templates for 进行中, shown while a check runs; setCheckItemTitle requests them with
            // errorType 0, and these set no errorType.
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.网络环境_蓝,
                checkName = "checkNetwork",
                checkState = EnumCheckState.进行中,
                checkTitle = "网络环境",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkNetwork",des="计算机网络环境检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.远程桌面_蓝,
                checkName = "checkRemoteDesktop",
                checkState = EnumCheckState.进行中,
                checkTitle = "远程桌面",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkRemoteDesktop",des="计算机是否被远程桌面检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.摄像头_蓝,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.进行中,
                checkTitle = "摄像头",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="计算机上是否存在虚拟摄像头检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.显示器_蓝,
                checkName = "checkScreen",
                checkState = EnumCheckState.进行中,
                checkTitle = "显示器",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkScreen",des="计算机上是否存在多个显示器检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.运行程序_蓝,
                checkName = "checkProcess",
                checkState = EnumCheckState.进行中,
                checkTitle = "非法进程",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkProcess",des="计算机上是否运行指定的非法进程检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.键盘_蓝,
                checkName = "checkKeyboard",
                checkState = EnumCheckState.进行中,
                checkTitle = "键盘检测",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkKeyboard",des="是否屏蔽键盘的快捷键检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.通用_蓝,
                checkName = "checkVOS",
                checkState = EnumCheckState.进行中,
                checkTitle = "虚拟机",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkVOS",des="客户端是否在虚拟机中运行检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.程序服务_蓝,
                checkName = "startService",
                checkState = EnumCheckState.进行中,
                checkTitle = "程序服务",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="startService",des="加载程序服务检测中"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.检测中,
                checkIcon = Properties.Resources.加载_蓝,
                checkName = "loadConfig",
                checkState = EnumCheckState.进行中,
                checkTitle = "配置服务",
                checkDetialList=new List<CheckDetial>() {
                     new CheckDetial{ checkName="loadConfig",des="配置服务检测中"}
                }
            });

            // Templates for 成功. They set no errorType, so a success reported with an errorType
            // other than the default finds no template and leaves the card unchanged.
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.网络环境_绿,
                checkName = "checkNetwork",
                checkState = EnumCheckState.成功,
                checkTitle = "网络环境",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkNetwork",des="计算机网络环境检测已经通过"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.远程桌面_绿,
                checkName = "checkRemoteDesktop",
                checkState = EnumCheckState.成功,
                checkTitle = "远程桌面",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkRemoteDesktop",des="计算机没有被远程桌面,检测已经通过"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.摄像头_绿,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.成功,
                checkTitle = "摄像头",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="计算机摄像头检测已经通过"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.显示器_绿,
                checkName = "checkScreen",
                checkState = EnumCheckState.成功,
                checkTitle = "显示器",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkScreen",des="计算机上只存在一个显示器,检测已经通过"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.运行程序_绿,
                checkName = "checkProcess",
                checkState = EnumCheckState.成功,
                checkTitle = "非法进程",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkProcess",des="计算机上不存在指定的非法进程,检测已经通过"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.键盘_绿,
                checkName = "checkKeyboard",
                checkState = EnumCheckState.成功,
                checkTitle = "键盘检测",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkKeyboard",des="键盘已经屏蔽快捷键,检测已经通过"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.通用_绿,
                checkName = "checkVOS",
                checkState = EnumCheckState.成功,
                checkTitle = "虚拟机",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkVOS",des="软件不在虚拟机内运行,检测已经通过" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.程序服务_绿,
                checkName = "startService",
                checkState = EnumCheckState.成功,
                checkTitle = "程序服务",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="startService",des="加载程序服务成功" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.已通过,
                checkIcon = Properties.Resources.加载_绿,
                checkName = "loadConfig",
                checkState = EnumCheckState.成功,
                checkTitle = "配置服务",
                checkDetialList=new List<CheckDetial>() {
                     new CheckDetial{ checkName="loadConfig",des="加载配置服务成功" }
                }
            });

            // Templates for 失败. checkVirtualCamera has four variants (errorType 1, 3, 6, 7) and
            // checkScreen two (6, 7); setCheckItem picks the one whose errorType equals the
            // entry's, so for these two checks a failure with any other errorType, including the 0
            // used when a check throws, matches none and the card keeps its previous template.
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.网络环境_红,
                checkName = "checkNetwork",
                checkState = EnumCheckState.失败,
                checkTitle = "网络环境",
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkNetwork",des="注意:无法连接到远程服务,请确定计算机网络是否正常,联网后请重启客户端", webdes="注意:无法连接到远程服务,请确定计算机网络是否正常" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.远程桌面_红,
                checkName = "checkRemoteDesktop",
                checkState = EnumCheckState.失败,
                checkTitle = "远程桌面",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkRemoteDesktop",des="注意:计算机正在被远程桌面,请关闭远程桌面后重启客户端",webdes="注意:计算机正在被远程桌面,请关闭远程桌面"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.摄像头_红,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.失败,
                checkTitle = "摄像头",
                errorType=1,
                checkDetialList = new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="注意:当前计算机没有安装摄像头"}
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.摄像头_红,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.失败,
                checkTitle = "摄像头",
                errorType=3,
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="注意:计算机摄像头被占用,请关闭占用摄像头的软件后重启客户端",webdes="注意:计算机摄像头发生故障或被占用,请调整摄像头后重启客户端" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.摄像头_红,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.失败,
                checkTitle = "摄像头",
                errorType=6,
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="注意:当前计算机没有安装麦克风",webdes="注意:当前计算机没有安装麦克风" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.摄像头_红,
                checkName = "checkVirtualCamera",
                checkState = EnumCheckState.失败,
                checkTitle = "摄像头",
                errorType=7,
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkVirtualCamera",des="注意:当前计算机没有安装摄像头和麦克风",webdes = "注意:当前计算机没有安装摄像头和麦克风" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.显示器_红,
                checkName = "checkScreen",
                checkState = EnumCheckState.失败,
                checkTitle = "显示器",
                errorType=6,
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{checkName="checkScreen",des="注意:当前计算机上连接多个显示器,请关闭其他显示器后重启客户端",webdes="注意:当前计算机上连接多个显示器,请关闭其他显示器" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.显示器_红,
                checkName = "checkScreen",
                checkState = EnumCheckState.失败,
                checkTitle = "显示器",
                errorType=7,
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkScreen",des="注意:当前计算机上存在非法显示器,请关闭非法显示器后重启客户端",webdes="注意:当前计算机上存在非法显示器,请关闭" }
                }
            });
            // The checkProcess failure template starts with no details; setCheckItem fills it with
            // the detail list carried by the entry when this template is chosen.
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.运行程序_红,
                checkName = "checkProcess",
                checkState = EnumCheckState.失败,
                checkTitle = "非法进程",
                checkDetialList=new List<CheckDetial>() {
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.键盘_红,
                checkName = "checkKeyboard",
                checkState = EnumCheckState.失败,
                checkTitle = "键盘检测",
                checkDetialList=new List<CheckDetial>() {
                     new CheckDetial{ checkName="checkKeyboard",des="注意:键盘快捷键屏蔽失败,请重启客户端再次尝试",webdes="注意:键盘快捷键屏蔽失败" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.通用_红,
                checkName = "checkVOS",
                checkState = EnumCheckState.失败,
                checkTitle = "虚拟机",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="checkVOS",des="注意:客户端在虚拟机内运行,请关闭虚拟机在正常环境下运行客户端",webdes="注意:客户端在虚拟机内运行,请关闭虚拟机在正常环境下运行客户端" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.程序服务_红,
                checkName = "startService",
                checkState = EnumCheckState.失败,
                checkTitle = "程序服务",
                checkDetialList=new List<CheckDetial>() {
                     new CheckDetial{ checkName="startService",des="注意:加载程序服务失败,请重启客户端再次尝试",webdes="注意:加载程序服务失败,请重启电脑后再次尝试" }
                }
            });
            checkList.Add(new CheckItemInfo
            {
                checkStateIcon = Properties.Resources.有异常,
                checkIcon = Properties.Resources.加载_红,
                checkName = "loadConfig",
                checkState = EnumCheckState.失败,
                checkTitle = "配置服务",
                checkDetialList=new List<CheckDetial>() {
                    new CheckDetial{ checkName="loadConfig",des="注意:加载配置服务失败,请重启客户端再次尝试",webdes="注意:加载配置服务失败,请重启客户端再次尝试" }
                }
            });

            // One card per waiting entry, in run order. The card's Name is the check name, which
            // setCheckItem later uses with Controls.Find to reach it. Width is 95% of the list in
            // integer arithmetic: 947 * 95 / 100 = 899 pixels.
            foreach (var cin in AppData.CheckList.checkItems.OrderBy(p => p.orderBy).Where(p => p.CheckState == EnumCheckState.等待检测))
            {
                control_checkItem cci = new control_checkItem();
                cci.setOutSize(flowLayoutPanel1.Size);
                cci.CheckInfo = checkList.FirstOrDefault(p => p.checkName == cin.checkName && p.checkState == EnumCheckState.等待检测);
                cci.Name = cin.checkName;
                cci.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                cci.Width = flowLayoutPanel1.Width * 95 / 100;
                flowLayoutPanel1.Controls.Add(cci);
                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $@" flowLayoutPanel1.Controls.Add(cci)"
, null, new GlobalLogParamModel("cin", cin));
            }
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "frm_FirstRunTimeCheck()构造函数开始加载", null);
        }


        /// <summary>
        /// 窗体拖动
        /// </summary>
        private Point _mousePoint;
        /// <summary>
        /// While the left button is held, moves the form so the pressed point stays under the
        /// cursor. The form is borderless, so client and window origins coincide: pressing at
        /// client (100, 20) and moving the cursor to screen (600, 400) puts the form at Left 500,
        /// Top 380.
        /// </summary>
        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Top = MousePosition.Y - _mousePoint.Y;
                Left = MousePosition.X - _mousePoint.X;
            }
        }
        /// <summary>
        /// Records the press point in the form's client coordinates. Because the same handler
        /// serves child controls, it converts the screen cursor position instead of using
        /// e.Location, which would be relative to the child that was pressed.
        /// </summary>
        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _mousePoint = PointToClient(MousePosition);
            }
        }




        /// <summary>
        /// Starts the checks once the form loads. startCheck runs on a pool thread, but what it
        /// posts runs on this UI thread only after this handler returns, so setting Maximum and
        /// Value after StartNew still happens before the first progress update is applied.
        /// </summary>
        private void frm_FirstRunTimeCheck_Load(object sender, EventArgs e)
        {

            TopMost = true;
            WriteGloablLogParam glp = new WriteGloablLogParam("frm_FirstRunTimeCheck_Load()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "frm_FirstRunTimeCheck_Load开始加载", null);
            taskFactory.StartNew(startCheck, ct);
            progressBar1.Maximum = AppData.CheckList.checkItems.Count;
            progressBar1.Value = 0;
            control_scrollBar1.Focus();
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "frm_FirstRunTimeCheck_Load运行完成", null);
        }

        /// <summary>
        /// 获取物理内存
        /// </summary>
        public void CheckCpuInfo()
        {
            // Compares physical memory from SystemHelper with the configured minimum in
            // AppData.CheckList.computerConfig and clears RealTimeCheckFace.firstCheck when it
            // falls short. It changes no check entry, so it has no effect on whether the form
            // passes. Errors are logged and swallowed, leaving firstCheck as it was.
            WriteGloablLogParam glpc = new WriteGloablLogParam("CheckCpuInfo()");
            GlobalLogHelper.WriteGloablLog(glpc, NowGlobalLogState.方法开始加载, "CheckCpuInfo开始加载", null);
            try
            {
                if (SystemHelper.GetPhysicalMemory() < AppData.CheckList.computerConfig.physicalMemory)
                {
                    AppData.RealTimeCheckFace.firstCheck = false;
                    GlobalLogHelper.WriteGloablLog(glpc, NowGlobalLogState.方法中, $"CheckCpuInfo中SystemHelper.GetPhysicalMemory() < CheckList.computerConfig.physicalMemory", null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("CheckCpuInfo()", 8, ex);
                GlobalLogHelper.WriteGloablLog(glpc, NowGlobalLogState.方法中, $"CheckCpuInfo出现异常", ex);
            }
            GlobalLogHelper.WriteGloablLog(glpc, NowGlobalLogState.方法运行结束, "CheckCpuInfo运行结束", null);
        }

        /// <summary>
        /// 发生在窗体切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frmblak_LocationChanged(object sender, EventArgs e)
        {
            // Closes the form that raised the event unless its Name equals the DeviceName of a
            // non-primary screen. With only the primary screen attached the list is empty, nothing
            // matches and that form is closed.
            WriteGloablLogParam glp = new WriteGloablLogParam("Frmblak_LocationChanged(object sender, EventArgs e)");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "Frmblak_LocationChanged开始加载", null);
            if (sender == null)
                return;
            Form _cForm = sender as Form;
            List<Screen> _checkScreen = Screen.AllScreens.Where(p => p.Primary == false).ToList();
            if (_checkScreen != null)
            {
                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $"_checkScreen!=null", null, new GlobalLogParamModel("_checkScreen", _checkScreen));
                Screen asiaScreen = _checkScreen.FirstOrDefault(t => t.DeviceName == _cForm.Name);
                if (asiaScreen == null)
                {
                    GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $"asiaScreen=null", null, new GlobalLogParamModel("asiaScreen", asiaScreen));
                    _cForm.Close();
                }
            }
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "Frmblak_LocationChanged运行结束", null);
        }

        private void Au_ShowAndHide()
        {
            // Queues closing and disposing of this form onto its own thread with BeginInvoke, so
            // it can be called from the worker thread; the log lines around it run before the form
            // is actually closed.
            WriteGloablLogParam glp = new WriteGloablLogParam("Au_ShowAndHide()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "Au_ShowAndHide开始加载", null);
            this.BeginInvoke(new Action(() =>
            {
                this.Close();//关闭窗体
                this.Dispose();//释放资源
            }));
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "Au_ShowAndHide结束", null);
        }

        /// <summary>
        /// 下一步
        /// </summary>
        private void goNext()
        {
            // Posts the success path: stops checkTimer, hides the form rather than closing it,
            // then calls ClientMain.StartRunningCheck on the UI thread. It is reached from
            // label2_TextChanged, already on the UI thread, so the posted work runs after the
            // current TextChanged handling finishes.
            WriteGloablLogParam glp = new WriteGloablLogParam("goNext()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "goNext()开始加载", null);
            _formPost.Post(_ =>
            {
                // Throws inside the posted callback, on the UI thread, when cts has been
                // cancelled, so none of the steps below run.
                ct.ThrowIfCancellationRequested();
                lab_title.Text = "检测完成";
                lab_message.Text = "即将进入主界面...";
                checkTimer.Stop();

                //控制闪屏
                TopMost = false;
                Hide();
                //启动正式检查
                ClientMain.StartRunningCheck();

            }, 1);
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "goNext()运行结束", null);
        }

        private void goRestart()
        {
            // Posts the failure path: changes both titles and shows panel_restart, whose click
            // starts a new instance; unlike goNext, the form stays visible.
            WriteGloablLogParam glp = new WriteGloablLogParam("goRestart()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "goRestart()开始加载", null);
            _formPost.Post(_ =>
            {
                ct.ThrowIfCancellationRequested();
                lab_title.Text = "检测完成，存在异常！";
                lab_message.Text = "注意：请根据提示信息按要求处理完成后重新启动软件再次检测！";
                checkTimer.Stop();
                panel_restart.Visible = true;

            }, 1);
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "goRestart()运行结束", null);
        }

        /// <summary>
        /// 更改检测状态
        /// </summary>
        /// <param name="checkName"></param>
        /// <param name="checkState"></param>
        private void setCheckItem(string checkName, EnumCheckState checkState, int errorType, List<CheckDetial> cdList = null)
        {
            // Queues a card change for checkName on the UI thread and returns at once, so the
            // closing log line runs before the change is applied. The card is found by Name among
            // flowLayoutPanel1's direct children; a missing card leaves cc null and ends in the
            // catch, which only logs.
            WriteGloablLogParam setCheckItemGlp = new WriteGloablLogParam("setCheckItem()");
            GlobalLogHelper.WriteGloablLog(setCheckItemGlp, NowGlobalLogState.方法开始加载, "setCheckItem()开始加载", null,
                new GlobalLogParamModel("checkName", checkName),
                new GlobalLogParamModel("checkState", checkState),
                 new GlobalLogParamModel("cdList", cdList)
                );
            _formPost.Post(_ =>
            {
                try
                {
                    control_checkItem cc =
                   flowLayoutPanel1.Controls.Find(checkName, false).FirstOrDefault() as control_checkItem;
                    // Only a change of state replaces the template; a second request for the same
                    // state with a different errorType leaves the card as it is.
                    if (cc.CheckInfo.checkState != checkState)

                    {
                        // The template must match name, state and errorType exactly. Example:
                        // checkVirtualCamera reported as 失败 with errorType 3 selects the errorType
                        // 3 template, while errorType 0 selects nothing and the card is left
                        // alone.
                        CheckItemInfo changestate = checkList.FirstOrDefault(p => p.checkName == checkName && p.checkState == checkState && p.errorType == errorType);
                        if (changestate != null)
                        {
                            // The details gathered for the entry are attached to the shared
                            // checkProcess failure template here, so they remain on it for any
                            // later use.
                            if (changestate.checkName == "checkProcess" && changestate.checkState == EnumCheckState.失败)
                            {
                                changestate.checkDetialList = cdList;
                            }
                            GlobalLogHelper.WriteGloablLog(setCheckItemGlp, NowGlobalLogState.方法中, "cc.CheckInfo.checkState != checkState而且changestate != null", null,
                                new GlobalLogParamModel("changestate", changestate)
                                );
                            cc.CheckInfo = changestate;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("setCheckItem", 8, ex);
                    GlobalLogHelper.WriteGloablLog(setCheckItemGlp, NowGlobalLogState.方法中, "setCheckItem()出现异常", null,
                  new GlobalLogParamModel("checkName", checkName),
                  new GlobalLogParamModel("checkState", checkState),
                  new GlobalLogParamModel("cdList", cdList)
                  );
                }

            }, 1);
            GlobalLogHelper.WriteGloablLog(setCheckItemGlp, NowGlobalLogState.方法运行结束, "setCheckItem()运行结束", null,
                 new GlobalLogParamModel("checkName", checkName),
                 new GlobalLogParamModel("checkState", checkState),
                 new GlobalLogParamModel("cdList", cdList)
                );
        }

        /// <summary>
        /// 设置检测进度和当前检测项目
        /// </summary>
        /// <param name="checkName"></param>
        /// <param name="process"></param>
        private void setFormTitleText(string checkName, int process)
        {
            // Posts progress for the item numbered process (1 for the first entry run) and names
            // that item in lab_message. The percentage uses integer division over the entry count:
            // with nine entries, 1 gives 11%, 5 gives 55% and only 9 gives exactly 100%, the text
            // label2_TextChanged waits for.
            WriteGloablLogParam glp = new WriteGloablLogParam("setFormTitleText()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "setFormTitleText()开始加载", null);
            _formPost.Post(_ =>
            {
                progressBar1.Value = process;
                label2.Text = "{0}%".StrFormat((process * 100 / AppData.CheckList.checkItems.Count).ToString());

                // Re-centres the auto-sized percentage label in the 86 x 86 panel after its text
                // width changes; a 43 x 29 label lands at (21, 28).
                Size sl = label2.Size;
                Size sp = panel2.Size;
                try
                {
                    int x = (sp.Width - sl.Width) / 2;
                    int y = (sp.Height - sl.Height) / 2;
                    label2.Location = new Point(x, y);
                }
                catch { };

                // Looks up by name only, which returns the 等待检测 template because those were added
                // first; checkTitle is the same for a name in every state.
                lab_message.Text = "正在处理项目：{0}".StrFormat(checkList.FirstOrDefault(p => p.checkName == checkName).checkTitle);
            }, 1);
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "setFormTitleText()运行结束", null);
        }

        /// <summary>
        /// 设置界面检测项目显示
        /// </summary>
        /// <param name="ac">实际检测内容</param>
        /// <param name="cin">检测项目</param>
        /// <param name="process">检测项目进度</param>
        private void setCheckItemTitle(Action ac, CheckComputerEntity cin, int process)
        {
            // Wraps one check: posts 进行中 for its card, runs ac on the calling thread, posts the
            // card for whatever CheckState, errorType and checkDetialList the entry holds
            // afterwards, then posts the progress step. If ac throws, the card is requested as 失败
            // with errorType 0 and progress is still posted, so a throwing check cannot stall the
            // percentage; the entry itself is not changed here.
            WriteGloablLogParam glp = new WriteGloablLogParam("setCheckItemTitle()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "setCheckItemTitleGlp()开始加载", null);
            //调用进行中的状态
            setCheckItem(cin.checkName, EnumCheckState.进行中, 0);
            try
            {
                ac();
                // Reads the entry after ac returns, so the card reflects what the check left on
                // the entry, not any value returned by ac.
                setCheckItem(cin.checkName, cin.CheckState, cin.errorType, cin.checkDetialList);
            }
            catch (Exception ex)
            {
                //获取出现异常的状态
                setCheckItem(cin.checkName, EnumCheckState.失败, 0, cin.checkDetialList);
                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, "setCheckItemTitle()出现异常", ex);
            };
            setFormTitleText(cin.checkName, process);
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "setCheckItemTitle()运行结束", null);
        }

        private void startCheck()
        {
            // Runs on the pool thread and walks the entries in orderBy order, numbering them 1 to
            // Count through process. Each case hands its work to setCheckItemTitle, which blocks
            // this loop until the check returns, except startService, whose work is posted to the
            // UI thread and runs there later while the loop moves on.
            WriteGloablLogParam glp = new WriteGloablLogParam("startCheck()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "startCheck()开始加载", null);
            int process = 0;

            foreach (CheckComputerEntity cin in AppData.CheckList.checkItems.OrderBy(p => p.orderBy))
            {
                // Checked only between entries; a check already running is not interrupted.
                if (goOut)
                {
                    break;
                }
                // Incremented before the switch so the first entry reports 1 and the last reports
                // Count.
                process++;
                switch (cin.checkName)
                {
                    case "checkNetwork":
                        var cNetGlp = new WriteGloablLogParam("checkNetwork()");
                        GlobalLogHelper.WriteGloablLog(cNetGlp, NowGlobalLogState.方法开始加载, "checkNetwork开始加载", null);
                        setCheckItemTitle(() =>
                        {

                            rtnw.Check();

                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(cNetGlp, NowGlobalLogState.方法运行结束, "checkNetwork运行结束", null, new GlobalLogParamModel("cin", cin));
                        break;
                    case "checkRemoteDesktop":
                        var cRDeskGlp = new WriteGloablLogParam("checkRemoteDesktop()");
                        GlobalLogHelper.WriteGloablLog(cRDeskGlp, NowGlobalLogState.方法开始加载, "checkRemoteDesktop开始加载", null,
                                 new GlobalLogParamModel("cin", cin));
                        setCheckItemTitle(() =>
                        {
                            rttd.IsExistRemoteDesktop();

                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(cRDeskGlp, NowGlobalLogState.方法运行结束, "checkRemoteDesktop运行结束", null,
                                 new GlobalLogParamModel("cin", cin));
                        break;
                    case "checkVirtualCamera":
                        var cVCameraGlp = new WriteGloablLogParam("checkVirtualCamera()");
                        GlobalLogHelper.WriteGloablLog(cVCameraGlp, NowGlobalLogState.方法开始加载, "checkVirtualCamera开始加载", null);
                        setCheckItemTitle(() =>
                        {
                            // The camera case also refreshes display information and starts the
                            // log upload; UploadErrorLog returns as soon as its task is queued, so
                            // the camera result does not wait for the upload.
                            rts.GetDisplayInfo();
                            rtvc.IsExitVirtualCamera();
                            UploadErrorLog();
                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(cVCameraGlp, NowGlobalLogState.方法运行结束, "checkVirtualCamera运行结束", null,
                                 new GlobalLogParamModel("cin", cin));
                        break;

                    case "checkScreen":
                        var cScreenGlp = new WriteGloablLogParam("checkScreen()");
                        GlobalLogHelper.WriteGloablLog(cScreenGlp, NowGlobalLogState.方法开始加载, "checkScreen开始加载", null);
                        setCheckItemTitle(() =>
                        {
                            // Code reading AppDataTemp.isFirstRunScreenCheck during rts.Check sees
                            // true, and sees false again once the call returns normally.
                            AppDataTemp.isFirstRunScreenCheck = true;
                            rts.Check();
                            AppDataTemp.isFirstRunScreenCheck = false;
                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(cScreenGlp, NowGlobalLogState.方法运行结束, "checkScreen运行结束", null, new GlobalLogParamModel("cin", cin));
                        break;
                    case "checkProcess":
                        var cProcessGlp = new WriteGloablLogParam("checkProcess()");
                        GlobalLogHelper.WriteGloablLog(cProcessGlp, NowGlobalLogState.方法开始加载, "checkProcess开始加载", null);
                        setCheckItemTitle(() =>
                        {
                            // Starts the five-second timer that watches AppHelper.process before
                            // the process scan; it keeps firing after this case ends until
                            // ProcessTime_Elapsed or label2_TextChanged closes it.
                            InitCmdProcessTimer();

                            rtp.FindProcessNameAndEndProcess(true);

                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(cProcessGlp, NowGlobalLogState.方法运行结束, "checkProcess运行结束", null,
                                new GlobalLogParamModel("cin", cin));
                        break;
                    case "checkKeyboard":
                        var checkKeyboardGlp = new WriteGloablLogParam("checkKeyboard()");
                        GlobalLogHelper.WriteGloablLog(checkKeyboardGlp, NowGlobalLogState.方法开始加载, "checkKeyboard开始加载", null);
                        //线程中调用会让键盘不可用的情况出现
                        setCheckItemTitle(() =>
                        {
                            try
                            {
                                // Post only queues HookStart on the UI thread, so CheckState
                                // becomes 成功 before the hook is installed and the catch below sees
                                // only errors from queuing; an error inside HookStart is raised on
                                // the UI thread. The result update that setCheckItemTitle posts
                                // afterwards runs after HookStart because the queue keeps order.
                                _formPost.Post(_ =>
                                {
                                    RunTimeHotKey.HookStart();
                                }, 1);
                                cin.CheckState = EnumCheckState.成功;
                            }
                            catch (Exception ex)
                            {
                                cin.CheckState = EnumCheckState.失败;
                                GlobalLogHelper.WriteGloablLog(checkKeyboardGlp, NowGlobalLogState.方法运行结束, "checkKeyboard运行出现异常", ex,
                               new GlobalLogParamModel("cin", cin));
                            }
                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(checkKeyboardGlp, NowGlobalLogState.方法运行结束, "checkKeyboard运行结束", null,
                             new GlobalLogParamModel("cin", cin));
                        break;

                    case "checkVOS":
                        var cVosGlp = new WriteGloablLogParam("checkVOS()");
                        GlobalLogHelper.WriteGloablLog(cVosGlp, NowGlobalLogState.方法开始加载, "checkVOS开始加载", null);
                        setCheckItemTitle(() =>
                        {
                            rtos.IsExistOS();

                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(cVosGlp, NowGlobalLogState.方法运行结束, "checkVOS运行结束", null,
                                new GlobalLogParamModel("cin", cin));
                        break;

                    case "startService":
                        var startServiceSGlp = new WriteGloablLogParam("startService()");
                        GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法开始加载, "startService开始加载", null);
                        // Marked 进行中 here on the worker thread because the real work is posted and
                        // completes later, after this case has already ended.
                        cin.CheckState = EnumCheckState.进行中;
                        try
                        {
                            // Called on the worker thread before the post; any error from it is
                            // ignored and does not affect the entry.
                            ClientMain.StartCheckCloseWhiteScreenLabel();
                        }
                        catch { }
                        // Everything below, including starting the HTTP service and creating the
                        // web browser, runs on the UI thread when this callback is reached.
                        // setCheckItemTitle posts its own updates from there, so they queue behind
                        // whatever the worker has posted meanwhile.
                        _formPost.Post(_ =>
                        {
                            try
                            {
                                setCheckItemTitle(() =>
                                {
                                    try
                                    {
                                       
                                        // A false return marks the entry 失败 and skips all browser
                                        // setup.
                                        bool isRunning = OTSHttpService.StartService();
                                        if (!isRunning)
                                        {
                                            cin.CheckState = EnumCheckState.失败;
                                        }
                                        else {
                                            // The start page is ServerHost followed by
                                            // /index.html; a host value H gives H/index.html.
                                            string url = "{0}/index.html";
                                            string host = OTSHttpService.ServerHost;
                                            GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法中, $"host", null, new GlobalLogParamModel("host",host));
                                            url = url.StrFormat(host);
                                            GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法中, $"url", null, new GlobalLogParamModel("url", url));
                                            // When the client was started with isClientLogin,
                                            // login cookies are set before the browser is created.
                                            if (AppConfigData.ClientStartParm.isClientLogin)
                                            {
                                                LoadData.SetClientLoginCookeis();
                                                GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法中, $"AppData.AppConfigData.ClientStartParm.isClientLogin和url", null,
                                                    new GlobalLogParamModel("AppData.AppConfigData.ClientStartParm.isClientLogin", AppData.AppConfigData.ClientStartParm.isClientLogin),
                                                    new GlobalLogParamModel("url",url));
                                            }
                                            // A non-blank DebugPageUrl in the session
                                            // configuration replaces the service page; an empty or
                                            // whitespace-only value keeps it.
                                            var debugPageUrl= SessionConfigInfoData.Get<string>("DebugPageUrl", "");
                                            if (!debugPageUrl.Trim().IsNullOrEmpty())
                                            {
                                                url =debugPageUrl;
                                            }
                                                // 成功 and isCompleteStartService are set before
                                                // InitWebBrowser, so an exception from it is caught
                                                // below and turns the entry back to 失败.
                                                cin.CheckState = EnumCheckState.成功;
                                            AppPageData.isCompleteStartService = true;
                                            ClientMain.InitWebBrowser(url);
                                            GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法开始加载, $"startService url:{url}", null);
                                        }
                                    }
                                    catch(Exception ex)
                                    {
                                        LogHelper.WriteErrorLog("启动服务1", 8, ex);
                                        cin.CheckState = EnumCheckState.失败;
                                        GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法开始加载, $"startService出现异常", ex, new GlobalLogParamModel("cin", cin));
                                    }

                                }, cin, process);
                            }
                            catch (Exception ex)
                            {
                                // Catches anything that escapes setCheckItemTitle itself, whose
                                // own catch covers only the action, and marks the entry 失败.
                                LogHelper.WriteErrorLog("启动服务2", 8, ex);
                                GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法开始加载, $"startService出现异常", ex, new GlobalLogParamModel("cin", cin));
                                cin.CheckState = EnumCheckState.失败;
                            }
                        }, 1);
                        GlobalLogHelper.WriteGloablLog(startServiceSGlp, NowGlobalLogState.方法运行结束, "startService运行结束", null, new GlobalLogParamModel("cin", cin));
                        break;

                    case "loadConfig":
                        var loadConfigSGlp = new WriteGloablLogParam("loadConfig()");
                        GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.方法开始加载, "loadConfig开始加载", null);
                        // Runs first in the order: loads local data, checks memory, points
                        // CameraAction.InitCamera at OTSWebBrowser.InitCamera and starts
                        // WebBrowserPoll before marking the entry 成功.
                        setCheckItemTitle(() =>
                        {
                            try
                            {
                               
                                LoadData.LocalLoad();

                                CheckCpuInfo();

                                CameraAction.InitCamera = OTSWebBrowser.InitCamera;
                                WebBrowserPoll.StartGetOperationClient();
                                cin.CheckState = EnumCheckState.成功;

                            }
                            catch (Exception ex)
                            {
                                // On any failure the file at randOTSClientServerHostKeyPath is
                                // removed if present, and the memory check still runs before the
                                // entry is marked 失败.
                                if (File.Exists(AppData.AppConfigData.randOTSClientServerHostKeyPath))
                                    File.Delete(AppData.AppConfigData.randOTSClientServerHostKeyPath);
                                CheckCpuInfo();
                                LogHelper.WriteErrorLog("loadConfig", 8, ex);
                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.方法运行结束, $"loadConfig出现异常", ex, new GlobalLogParamModel("cin", cin));
                                cin.CheckState = EnumCheckState.失败;
                            }

                        }, cin, process);
                        GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.方法运行结束, "loadConfig运行结束", null);
                        break;

                }

            };

        }


        /// <summary>
        /// 画图处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_FirstRunTimeCheck_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel border in (209, 209, 209) on all four sides, since the form has no
            // system border; the rectangle uses the form's Width and Height.
            WriteGloablLogParam glp = new WriteGloablLogParam("frm_FirstRunTimeCheck_Paint()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "frm_FirstRunTimeCheck_Paint开始加载", null);
            Color bC = Color.FromArgb(209, 209, 209);
            Rectangle re = new Rectangle(0, 0, Width, Height);//矩形区域

            ControlPaint.DrawBorder(e.Graphics, re,//要绘制的区域
                bC, 1, ButtonBorderStyle.Solid,//左边
                bC, 1, ButtonBorderStyle.Solid,//上边
                bC, 1, ButtonBorderStyle.Solid,//右边
                bC, 1, ButtonBorderStyle.Solid);//下边
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "frm_FirstRunTimeCheck_Paint关闭", null);
        }

        private void lab_close_Click(object sender, EventArgs e)
        {
            // Ends the whole application through CommonCode.exitApp, not just this form.
            WriteGloablLogParam glp = new WriteGloablLogParam("lab_close_Click()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "lab_close_Click开始加载", null);
            AppCode.CommonCode.exitApp("");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "lab_close_Click关闭", null);
        }

        private void pic_restart_Click(object sender, EventArgs e)
        {
            // Starts a fresh copy of this executable and hides this window without exiting. The
            // button is disabled first so a second click cannot start another copy.
            WriteGloablLogParam glp = new WriteGloablLogParam("pic_restart_Click()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "pic_restart_Click开始加载", null);
            panel_restart.Enabled = false;
            Process pro = System.Diagnostics.Process.GetCurrentProcess();
            // The current process id is written into the start parameters handed to the new
            // instance.
            AppConfigData.ClientStartParm.pid = pro.Id;
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法参数, "pro.id", null, new GlobalLogParamModel("pro", pro));
            // Serialized to JSON with double quotes turned into single quotes, so the object
            // travels as one command-line argument without quotes the command line would treat as
            // delimiters.
            string startParm = AppConfigData.ClientStartParm.ToJson().Replace("\"", "'");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法参数, "startParm", null, new GlobalLogParamModel("startParm", startParm));
            AppHelper.StartProcess(Application.ExecutablePath, new string[] { startParm }, false);
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "pic_restart_Click结束", null);
            Hide();
        }

        private void checkTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Timer created by InitCmdProcessTimer; label2_TextChanged closes it when the checks reach
        /// 100%. Each InitCmdProcessTimer call replaces this reference with a new timer.
        /// </summary>
        System.Timers.Timer processTime;
        private void InitCmdProcessTimer()
        {
            // System.Timers.Timer raises Elapsed on a pool thread every 5000 ms; AutoReset keeps
            // it repeating until it is closed.
            processTime = new System.Timers.Timer();
            processTime.Elapsed += new ElapsedEventHandler(ProcessTime_Elapsed);
            processTime.AutoReset = true;
            processTime.Enabled = true;
            processTime.Interval = 5000;
            processTime.Start();
        }

        private void ProcessTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on a pool thread. When AppHelper.cmdProcessClosed is false and
            // AppHelper.process is set, it closes the timer, kills that process by id, waits for
            // it to exit and sets AppHelper.cmdSeized. Otherwise it does nothing and the timer
            // fires again five seconds later.
            WriteGloablLogParam glp = new WriteGloablLogParam("ProcessTime_Elapsed");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "ProcessTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)开始加载", null);
            try
            {
                if (!AppHelper.cmdProcessClosed)
                {
                    if (AppHelper.process != null)
                    {
                        GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法参数, "AppHelper.process != null", null, new GlobalLogParamModel("AppHelper.process "
                , AppHelper.process));

                        // Closed before the kill so no further Elapsed events are raised while the
                        // kill and wait run.
                        var timer = sender as System.Timers.Timer;
                        timer.Close();
                        // GetProcessById throws ArgumentException when no process has that id; the
                        // catch logs it, cmdSeized stays unchanged, and since the timer is already
                        // closed no later attempt follows.
                        Process process = Process.GetProcessById(AppHelper.process.Id);
                        if (process != null)
                        {
                            process.Kill();
                            process.WaitForExit();
                            process.Close();
                            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法参数, ".process != null", null, new GlobalLogParamModel("process "
                                , process));
                        }
                        AppHelper.cmdSeized = true;

                    }
                }
            }
            catch (Exception ex) { LogHelper.WriteErrorLog("frm_FirstRunTimeCheck.ProcessTime_Elapsed()", 6, ex);
                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "ProcessTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)运行出现异常", ex);
            }
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "ProcessTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)运行结束", null);
        }

        private void flowLayoutPanel1_Enter(object sender, EventArgs e)
        {
            // Passes focus straight to the custom scroll bar whenever the card list would take it.
            this.control_scrollBar1.Focus();
        }

        public static void UploadErrorLog()
        {
            // Queues the upload on a pool thread and returns immediately; errors inside are logged
            // and swallowed, so callers never see a failure.
            Task.Factory.StartNew(() =>
            {
                AllLogInfo onee = new AllLogInfo();
                try
                {
                    // Local log rows are read and converted to a list for the upload.
                    var dt = LogHelper.ReadLog();
                    onee.LogInfo = dt.DataTableToList<ots_tab_log_loginfo>().ToList();
                    //上传日志信息
                    onee.LogUserInfo = new ots_tab_log_userInfo();
                    onee.LogUserInfo.schoolCode = AppData.AppConfigData.schoolCode;
                    onee.LogUserInfo.userName = AppData.LoginUserInfo.userName;
                    onee.LogUserInfo.userPCInfo = string.Join(",", Business.RunTime.RunTimeOS.pcInfo());

                    //考试客户端硬件信息
                    for (int i = 0; i < AppData.CheckList.uploadCameraInfoList.Count; i++)
                    {
                        // One record per entry in uploadCameraInfoList, each tagged with the user
                        // name and the session's userPCInfoMD5.
                        ots_tab_log_userCameraInfo c = new ots_tab_log_userCameraInfo();
                        c.CameraInfo = AppData.CheckList.uploadCameraInfoList[i];
                        c.userName = AppData.LoginUserInfo.userName;
                        c.userPCInfoMD5 = AppData.SessionData.Get<string>("userPCInfoMD5");
                        onee.cameraInfo.Add(c);
                    }
                    foreach (DisplayInfoModel a in AppData.CheckList.displayInfos)
                    {
                        try
                        {
                            ots_tab_log_userCameraInfo c1 = new ots_tab_log_userCameraInfo();
                            string s = Json.ToJson(a);
                            // Each display entry is sent as JSON capped at 5500 characters; a
                            // 6000-character string keeps its first 5500. A serialization error is
                            // sent as the exception message in its place.
                            c1.CameraInfo = s.Length > 5500 ? s.Substring(0, 5500) : s;
                            c1.userName = AppData.LoginUserInfo.userName;
                            c1.userPCInfoMD5 = AppData.SessionData.Get<string>("userPCInfoMD5");
                            onee.cameraInfo.Add(c1);
                        }
                        catch (Exception e)
                        {
                            onee.cameraInfo.Add(new ots_tab_log_userCameraInfo { CameraInfo = e.Message, userName = AppData.LoginUserInfo.userName, userPCInfoMD5 = AppData.SessionData.Get<string>("userPCInfoMD5") });
                        }
                    }
                    // Encryption data is loaded before the upload call that uses the school code.
                    LoadData.LoadMangeEncryptionData();
                    var keys = OTSGetConfigData.UploadLogInfo(onee, "/log/SaveAllLogData", onee.LogUserInfo.schoolCode);
                    // Local logs are deleted only when the server's ReData is positive, so a
                    // failed or rejected upload leaves them in place.
                    if (keys.ReData > 0)
                    {
                        LogHelper.DeleteData();
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("UploadErrorLog", 8, ex);
                }
            });
        }
        private void label2_TextChanged(object sender, EventArgs e)
        {
            // Raised on every text change of the percentage label, which happens inside
            // setFormTitleText's posted callback on the UI thread; only the exact text 100% ends
            // the run.
            WriteGloablLogParam glp = new WriteGloablLogParam("label2_TextChanged()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "label2_TextChanged(object sender, EventArgs e)开始加载", null);
            if (label2.Text == "100%")
            {
                //检测完成
                //检查页面状态
                if (processTime != null)
                {
                    GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $"processTime", null, new GlobalLogParamModel("processTime", processTime));
                    // Closes the process timer so it stops firing once all checks have reported.
                    processTime.Close();
                }
                // Pass rule: every entry except checkVirtualCamera must be 成功, while
                // checkVirtualCamera counts as passed in any state unless its errorType is 3. With
                // nine entries, eight successes plus a camera with errorType 1 gives 8 + 1 = 9 and
                // goes on; the same with errorType 3 gives 8 + 0 and goes to restart.
                if (AppData.CheckList.checkItems.Where(p => p.CheckState == EnumCheckState.成功 && p.checkName != "checkVirtualCamera").Count() + AppData.CheckList.checkItems.Where(p => p.checkName == "checkVirtualCamera" && p.errorType != 3).Count() == AppData.CheckList.checkItems.Count)
                {

                    GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $"processTime", null, new GlobalLogParamModel("processTime", processTime));
                    //进入下一步
                    goNext();
                }
                else
                {
                    try
                    {//重新排序
                        // Moves failed cards to the top: OrderByDescending on the bool puts true
                        // first and, being stable, keeps run order within each group. Clear only
                        // detaches the cards, so the same instances are added back.
                        List<control_checkItem> citem = new List<control_checkItem>();
                        foreach (var item in flowLayoutPanel1.Controls)
                        {
                            citem.Add((control_checkItem)item);
                        }
                        GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $"检测项目表加入检测项目", null, new GlobalLogParamModel("citem", citem));
                        flowLayoutPanel1.Controls.Clear();
                        //error返回顶部
                        citem = citem.OrderByDescending(p => p.CheckInfo.checkState == EnumCheckState.失败).ToList();
                        foreach (control_checkItem cin in citem)
                        {
                            flowLayoutPanel1.Controls.Add(cin);
                        }
                        GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $"flowLayoutPanel1.Controls.Add(cin)", null, new GlobalLogParamModel($"flowLayoutPanel1.Controls.Add(cin);", flowLayoutPanel1.Controls));
                    }
                    catch (Exception ex)
                    {
                        GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法中, $@"检测界面排序出错", ex);
                        // If reordering fails, the list is scrolled toward a failing group
                        // instead.
                        GotoErrorLabel();
                    }
                    // goRestart runs whether or not the reordering succeeded.
                    goRestart();
                }
                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "label2_TextChanged完成", null);
            }
        }

        private void GotoErrorLabel()
        {
            // Scrolls the card list by run position: a failed entry with orderBy 4 to 6 scrolls to
            // half of Maximum - LargeChange, otherwise one with 7 to 9 scrolls to 90%; failures
            // only in 1 to 3 leave the scroll where it is. Example: Maximum 900 and LargeChange
            // 434 give 233 and 419.
            WriteGloablLogParam glp = new WriteGloablLogParam("GotoErrorLabel()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法开始加载, "GotoErrorLabel()开始加载", null);
            if (AppData.CheckList.checkItems.Where(x => x.orderBy >= 4 && x.orderBy <= 6 && x.CheckState == EnumCheckState.失败).Count() > 0)
            {
                flowLayoutPanel1.VerticalScroll.Value = 50 * (flowLayoutPanel1.VerticalScroll.Maximum - flowLayoutPanel1.VerticalScroll.LargeChange) / 100;
            }
            else if (AppData.CheckList.checkItems.Where(x => x.orderBy >= 7 && x.orderBy <= 9 && x.CheckState == EnumCheckState.失败).Count() > 0)
            {
                flowLayoutPanel1.VerticalScroll.Value = 90 * (flowLayoutPanel1.VerticalScroll.Maximum - flowLayoutPanel1.VerticalScroll.LargeChange) / 100;
            }
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.方法运行结束, "GotoErrorLabel()运行完成", null);
        }
        private void frm_FirstRunTimeCheck_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        private void control_scrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // Treats e.NewValue as a percentage of the list's scroll range: NewValue 25 with
            // Maximum 900 and LargeChange 434 sets 25 * 466 / 100 = 116. The bar's SmallChange is
            // first copied from the list.
            control_scrollBar1.SmallChange = flowLayoutPanel1.VerticalScroll.SmallChange;
            flowLayoutPanel1.VerticalScroll.Value = e.NewValue * (flowLayoutPanel1.VerticalScroll.Maximum - flowLayoutPanel1.VerticalScroll.LargeChange) / 100;

        }
        private void FlowLayoutPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Hands wheel input over the list to the custom bar's OnMouseWheel1.
            control_scrollBar1.OnMouseWheel1(e);
        }
    }
}
