/*
 * Holds a process id in a static property shared process-wide.
 */
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.Assist.AppData
{
    public class MasterInfo
    {
        public static int pid { get; set; }
    }
}
