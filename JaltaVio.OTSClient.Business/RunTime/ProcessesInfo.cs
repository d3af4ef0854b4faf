/*
 * Holds a snapshot of one running process as plain data: its ID, name, processor time, memory size
 * and main module path. The process-listing methods set all five values through the constructor,
 * and the class does nothing beyond storing them. Every setter is public, so a caller can change
 * any value afterwards.
 */
namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// 进程信息类
    /// </summary>
    public class ProcessesInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        int m_ProcessID;

        public int ProcessID
        {
            get
            {
                return m_ProcessID;
            }
            set
            {
                m_ProcessID = value;
            }
        }

        /// <summary>
        /// 进程名
        /// </summary>
        string m_ProcessName;

        public string ProcessName
        {
            get
            {
                return m_ProcessName;
            }
            set
            {
                m_ProcessName = value;
            }
        }

        /// <summary>
        ///  毫秒数
        /// </summary>
        double m_ProcessorTime;

        /// <summary>
        /// Filled from TotalProcessorTime.TotalMilliseconds, so it is the CPU time the process has
        /// used over its life, not wall-clock time; for example, 2.5 seconds of CPU gives 2500.
        /// </summary>
        public double ProcessorTime
        {
            get
            {
                return m_ProcessorTime;
            }
            set
            {
                m_ProcessorTime = value;
            }
        }

        /// <summary>
        /// 内存大小
        /// </summary>
        long m_WorkingSet;

        /// <summary>
        /// Filled from WorkingSet64, so the unit is bytes of physical memory at the moment the
        /// snapshot was taken.
        /// </summary>
        public long WorkingSet
        {
            get
            {
                return m_WorkingSet;
            }
            set
            {
                m_WorkingSet = value;
            }
        }

        /// <summary>
        /// 进程路径
        /// </summary>
        string m_ProcessPath;

        /// <summary>
        /// Full file name of the process's main module, read from MainModule.FileName when the
        /// snapshot was made.
        /// </summary>
        public string ProcessPath
        {
            get
            {
                return m_ProcessPath;
            }
            set
            {
                m_ProcessPath = value;
            }
        }
        /// <summary>
        /// 进程信息构造函数
        /// </summary>
        /// <param name="ProcessID">ID</param>
        /// <param name="ProcessName">进程名</param>
        /// <param name="ProcessorTime">毫秒数</param>
        /// <param name="WorkingSet">内存大小</param>
        /// <param name="ProcessPath">路径</param>
        public ProcessesInfo(int ProcessID, string ProcessName, double ProcessorTime, long WorkingSet, string ProcessPath)
        {
            this.ProcessID = ProcessID;
            this.ProcessName = ProcessName;
            this.ProcessorTime = ProcessorTime;
            this.WorkingSet = WorkingSet;
            this.ProcessPath = ProcessPath;
        }
    }
}
