using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.Utils
{
    public static class MemoryMappedFilesHelper
    {
        private static List<MemoryMappedFileData> memoryFileList = new List<MemoryMappedFileData>();

        public static List<string> MemoryFileNames()
        {
            return memoryFileList.Select(p => p.MemoryFileName).ToList();
        }

        public static MemoryMappedFileData initMemoryFile(string fileName, string groupName = "DefaultGroup")
        {
            int capacity = 2 * 1024 * 1024;
            return initMemoryFile(fileName, capacity, groupName);
        }

        public static MemoryMappedFileData initMemoryFile(string fileName, long capacity, string groupName)
        {
            MemoryMappedFileData re = null;
            try
            {
                if (!memoryFileList.Any(p => p.MemoryFileName == fileName))
                {
                    MemoryMappedFileData md = new MemoryMappedFileData(fileName, capacity);
                    md.MemoryFileGroup = groupName;
                    memoryFileList.Add(md);
                    re = md;
                }
            }
            catch
            {
                re = null;
            }
            return re;
        }

        public static void DisposeMemoryFile(string fileName)
        {
            lock (memoryFileList)
            {
                var md = memoryFileList.FirstOrDefault(p => p.MemoryFileName == fileName);
                if (md != null)
                {
                    md.Dispose();
                    memoryFileList.Remove(md);
                }
            }
        }

        public static void DisposeGroupMemoryFile(string groupName)
        {
            lock (memoryFileList)
            {
                var md = memoryFileList.Where(p => p.MemoryFileGroup == groupName);
                if (md.Any())
                {
                    foreach (var item in md)
                    {
                        item.Dispose();
                    }
                    memoryFileList.RemoveAll(p => p.MemoryFileGroup == groupName);
                }
            }
        }

        public static void AddMemoryFileListener(string fileName, Action<string, object> doWhat)
        {
            lock (memoryFileList)
            {
                var md = memoryFileList.FirstOrDefault(p => p.MemoryFileName == fileName);
                if (md != null)
                {
                    md.DoWhat = doWhat;
                    md.isListener = true;
                }
            }
        }

        public static void RemoveMemoryFileListener(string fileName)
        {
            lock (memoryFileList)
            {
                var md = memoryFileList.FirstOrDefault(p => p.MemoryFileName == fileName);
                if (md != null)
                {
                    md.isListener = false;
                }
            }
        }

        public static bool WriteMemoryFiles(string fileName, object fileData)
        {
            bool re = false;

            var md = memoryFileList.FirstOrDefault(p => p.MemoryFileName == fileName);
            if (md == null)
            {
                md = initMemoryFile(fileName);
            }
            try
            {
                re = md.WriteMemoryFiles(fileData);
            }
            catch (Exception ex)
            {
                re = false;
            }
            return re;
        }


        public static T ReadMemoryFiles<T>(string fileName)
        {
            T re = default(T);
            try
            {
                MemoryFileModel model = ReadMemoryFiles(fileName);
                if (model != null)
                {
                    re = (T)model.fileData;
                }
            }
            catch (Exception ex)
            {
                re = default(T);
            }
            return re;
        }

        private static MemoryFileModel ReadMemoryFiles(string fileName)
        {
            MemoryFileModel re = null;

            var md = memoryFileList.FirstOrDefault(p => p.MemoryFileName == fileName);
            if (md == null)
            {
                md = initMemoryFile(fileName);
            }
            try
            {
                re = md.ReadMemoryFileData();
                return re;
            }
            catch (Exception ex)
            {
                re = null;
            }
            return re;
        }
    }
}
