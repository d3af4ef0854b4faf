/*
 * Receives one-to-one and group text messages from the SDK, buffers their text and forwards
 * batches as a JSON array of strings to the OTS_TimNowMessage shared file. The first message
 * starts a background task that, every 500 ms, copies and clears the buffer under the same lock
 * the receivers use.
 */
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils;
using ManageTIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    public class TIMSimpleMsgListener : ITIMSimpleMsgListener
    {
        List<string> msglist = new List<string>();

        bool autoSentMsg = false;

        public void OnRecvC2CTextMessage(string msgID, TIMUserFullInfo sender, string text)
        {
            RunHaveNewTimMsg(text);
        }
        public void OnRecvGroupTextMessage(string msgID, string groupID, TIMGroupMemberFullInfo sender, string text)
        {
            RunHaveNewTimMsg(text);
        }

        private void RunHaveNewTimMsg(string text)
        {
            Console.WriteLine("收到消息" + text);

            // The lock guards msglist, which is shared between the SDK callbacks and the
            // forwarding task.
            lock (msglist)
            {

                msglist.Add(text);
            }

            if (!autoSentMsg)
            {
                Task.Run(() =>
                {
                    // This loop has no exit, so the task runs for the life of the process; rounds
                    // with an empty buffer write nothing.
                    while (true)
                    {
                        autoSentMsg = true;
                        lock (msglist)
                        {
                            if (msglist.Any())
                            {
                                List<string> mData = new List<string>();
                                mData.AddRange(msglist);
                                MemoryMappedFilesHelper.WriteMemoryFiles(TxImMemoryFileName.OTS_TimNowMessage, Json.ToJson(mData));
                                msglist.Clear();
                            }

                        }
                        System.Threading.Thread.Sleep(500);

                    }
                });
            }

        }
    }
}
