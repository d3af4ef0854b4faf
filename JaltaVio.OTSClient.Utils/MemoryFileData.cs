using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.Utils
{
    [Serializable()]
    public class MemoryFileModel
    {
        public object fileData { get; set; }

        public string fileId { get; set; }
    }

    [Serializable()]
    public class MemoryMappedFileData : IDisposable
    {
        private Thread ListenerThread;

        private MemoryMappedFile SystemMemoryFile;

        private MemoryMappedViewAccessor ViewAccessor;

        private EventWaitHandle MemoryFileEventWait;

        public string MemoryFileName { get; private set; }

        public long MemoryFileCapacity { get; private set; }

        public string LastFileId { get; private set; }

        public string MemoryFileGroup { get; set; } = "DefaultGroup";

        public Action<string, object> DoWhat { get; set; }

        private bool _isListener = false;
        public bool isListener
        {
            get { return _isListener; }
            set
            {
                try
                {
                    if (value)//启动监听
                    {
                        if (DoWhat != null)
                        {
                            if (ListenerState == enumMemoryFileListenerState.stop || ListenerState == enumMemoryFileListenerState.stoped)
                            {
                                StartListener();
                            }
                        }
                        else
                        {
                            throw new Exception("doWhat 不可为");
                        }
                    }
                    else  //关闭监听
                    {
                        ListenerState = enumMemoryFileListenerState.stop;
                        MemoryFileEventWait.Set();
                    }
                    _isListener = value;
                }
                catch
                {
                }
            }
        }

        public enumMemoryFileListenerState ListenerState { get; private set; }

        public MemoryMappedFileData(string fileName) : this(fileName, 2097152)
        {

        }

        public MemoryMappedFileData(string fileName, long capacity)
        {
            try
            {
                MemoryFileName = fileName;
                SystemMemoryFile = MemoryMappedFile.CreateOrOpen(fileName, capacity);
                ViewAccessor = SystemMemoryFile.CreateViewAccessor(0, capacity);
                MemoryFileCapacity = capacity;
                MemoryFileEventWait = new EventWaitHandle(false, EventResetMode.AutoReset, string.Format("WaitHandle_{0}", fileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public MemoryFileModel ReadMemoryFileData()
        {
            MemoryFileModel re = null;

            try
            {
                //读出长度
                var length = ViewAccessor.ReadInt32(0);

                //读出文件
                byte[] dataarr = new byte[length];
                ViewAccessor.ReadArray(4, dataarr, 0, length);

                MemoryStream ms = new MemoryStream(dataarr);

                if (ms.Length > 0)
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new UBinder();
                    re = (MemoryFileModel)bf.Deserialize(ms);
                }
                return re;
            }
            catch (Exception ex)
            {
                re = null;
            }
            return re;
        }

        public bool WriteMemoryFiles(object fileData)
        {
            bool re = false;

            try
            {
                MemoryFileModel dataModel = new MemoryFileModel();
                dataModel.fileData = fileData;
                dataModel.fileId = Guid.NewGuid().ToString();

                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, dataModel);
                ViewAccessor.Write(0, ms.Length);
                ViewAccessor.WriteArray(4, ms.ToArray(), 0, (int)ms.Length);

                MemoryFileEventWait.Set();

                re = true;
            }
            catch (Exception ex)
            {
                re = false;
            }
            return re;
        }

        private void StartListener()
        {
            ListenerState = enumMemoryFileListenerState.starting;
            ListenerThread = new Thread(() =>
            {
                ListenerState = enumMemoryFileListenerState.runing;
                while (true)
                {

                    MemoryFileEventWait.WaitOne();

                    if (ListenerState == enumMemoryFileListenerState.stoping || ListenerState == enumMemoryFileListenerState.stop)
                    {
                        ListenerState = enumMemoryFileListenerState.stoping;
                        break;
                    }

                    var mfm = ReadMemoryFileData();
                    if (mfm != null && LastFileId != mfm.fileId)
                    {
                        LastFileId = mfm.fileId;
                        Task.Run(() =>
                        {
                            DoWhat(MemoryFileName, mfm.fileData);
                        });
                    }
                    Thread.Sleep(100);
                }

                ListenerState = enumMemoryFileListenerState.stoped;
            });
            ListenerThread.Start();
        }

        public void Dispose()
        {
            isListener = false;
            if (ListenerThread != null)
            {
                ListenerThread.Join();
            }
            MemoryFileEventWait.Dispose();
            ViewAccessor.Dispose();
            SystemMemoryFile.Dispose();
        }
    }
}
