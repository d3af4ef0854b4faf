/*
 * Finds the first TCP or UDP port, at or above a start value, that no local listener is using.
 * Each method holds its own named mutex for the whole search, so concurrent searches for the same
 * protocol run one at a time. It walks upward one port at a time and checks the candidate against
 * the system's active listener endpoints. It returns the first match or throws once the port range
 * is used up.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace JaltaVio.OTSClient.Utils.Net
{
    /// <summary>
    /// 查询可用端口
    /// </summary>
    public class FreePort
    {
        /// <summary>
        /// 查询可用的tcp端口
        /// </summary>
        /// <param name="startPort"></param>
        /// <returns></returns>
        public static int FindNextAvailableTCPPort(int startPort)
        {
            int port = startPort;
            var portIsAvailable = true;
            // A named mutex is visible to every process that opens the same name, not only to this
            // one.
            var mutex = new Mutex(false, "Global/JaltaVio.OTSClient.FreePort.TCP");
            mutex.WaitOne();
            try
            {
                var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                var portListeners = ipGlobalProperties.GetActiveTcpListeners();

                do
                {
                    // The increment sits at the top of the loop, so the first pass tests startPort
                    // itself. With a start of 8080 and listeners on 8080 and 8081, the passes test
                    // 8080, 8081 and 8082, and the method returns 8082.
                    if (!portIsAvailable) 
                    {
                        port++; 
                        portIsAvailable = true;
                    }

                    try
                    {
                        // The listener list is fetched again on each pass. An empty result or an
                        // exception keeps the earlier snapshot.
                        var portListeners2 = ipGlobalProperties.GetActiveTcpListeners();
                        if (portListeners2.Any()) portListeners = portListeners2;
                    }
                    catch { }

                    foreach (var endpoint in portListeners)
                    {
                        if (endpoint.Port != port) continue;
                        portIsAvailable = false;
                        break;
                    }
                }

                while (portIsAvailable == false && port < 65535);

                // The loop stops once it reaches 65535, so the method throws only when that last
                // port is also taken.
                if (portIsAvailable == false) throw new ApplicationException("Not able to find a free TCP port.");


                return port;
            }
            finally
            {
                // Releasing the mutex in finally means a thrown exception does not leave it held
                // and block later searches.
                mutex.ReleaseMutex();
            }
             
        }

        /// <summary>
        /// 查询可用的udp端口
        /// </summary>
        /// <param name="startPort"></param>
        /// <returns></returns>
        public static int FindNextAvailableUDPPort(int startPort)
        {
            int port = startPort;
            var portIsAvailable = true;
            var mutex = new Mutex(false, "Global/JaltaVio.OTSClient.FreePort.UDP");
            mutex.WaitOne();
            try
            {
                var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                // Unlike the TCP search, this list is taken once and is not refreshed while the
                // loop runs.
                var portListeners = ipGlobalProperties.GetActiveUdpListeners();

                do
                {
                    if (!portIsAvailable)
                    {
                        port++;
                        portIsAvailable = true;
                    }

                    foreach (var endpoint in portListeners)
                    {
                        if (endpoint.Port != port) continue;
                        portIsAvailable = false;
                        break;
                    }
                }

                while (portIsAvailable == false && port < 65535);

                if (portIsAvailable == false) throw new ApplicationException("Not able to find a free TCP port.");
                return port;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            
        }
    }
}
