/*
 * Fetches messages for the current session and raises HaveNewMessage with them, by one of two
 * routes. While the TXIM channel is off, a polling thread calls GetMessagesList every
 * OimClientConfig.Interval. While it is on, TxImGetOimMessageOnes pulls once and HaveNewTimMsg
 * takes messages pushed by TxImControl. Every route appends to the shared
 * OimMessageData.messageList. The polling route and HistoryMessages first drop ids already in that
 * list. Nothing is fetched until the config check passes and RegisterSession has succeeded.
 */
using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Model.ParamModel;
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using JaltaVio.OIM.SDK.Client.TxIm;
using JaltaVio.OIM.SDK.Client.Utils.Extend;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace JaltaVio.OIM.SDK.Client.Facade
{
    public class ClientMessage
    {
        /// <summary>
        /// Raised on whichever thread runs GetMessagesList or HaveNewTimMsg; for polling that is
        /// the background thread started in StartAtuoGetMessage.
        /// </summary>
        public static event HaveNewMessage HaveNewMessage;

        /// <summary>
        /// 获取当前会话 有匹配的消息
        /// </summary>
        /// <returns></returns>
        public static Model.ReturnModel.ResultData<List<Model.ReturnModel.OutMessageData>> GetMessages()
        {
            var _param = new Model.ParamModel.SessionFilterMessagesParamModel();
            // Asks the server for OimClientConfig.GetMessageCount messages per call.
            _param.GetCount = OimClientConfig.GetMessageCount;
            var r = ClinetRequestBase.Request<SessionFilterMessagesParamModel, List<Model.ReturnModel.OutMessageData>>("ClientMessage/GetSessionMessages", _param, "获取消息失败");
            return r;
        }
        /// <summary>
        /// 消息回执
        /// </summary>
        public static Model.ReturnModel.ResultData<string> MessageReceipt(Model.ParamModel.MessageReceiptModel paramData)
        {
            var r = ClinetRequestBase.Request<MessageReceiptModel, string>("ClientMessage/MessageReceipt", paramData, "回执失败");
            return r;
        }
        /// <summary>
        /// 消息已读
        /// </summary>
        public static Model.ReturnModel.ResultData<string> MessageIsRead(Model.ParamModel.MessageReceiptModel paramData)
        {
            var r = ClinetRequestBase.Request<MessageReceiptModel, string>("ClientMessage/SetMessageIsRead", paramData, "设置已读失败");
            return r;
        }
        /// <summary>
        /// 获取历史消息
        /// </summary>
        /// <returns></returns>
        public static Model.ReturnModel.ResultData<List<Model.ReturnModel.OutMessageData>> HistoryMessages()
        {
            var r = ClinetRequestBase.Request<string, List<Model.ReturnModel.OutMessageData>>("ClientMessage/HistoryMessages", "", "回执失败");
            // A null result or empty payload is returned as is, and messageList is left unchanged.
            if (r == null || r.reDataObject == null) return r;
            // Keeps only ids new to messageList: with local ids {A,B} and a server reply of {B,C},
            // the caller gets {C} and the list becomes {A,B,C}.
            r.reDataObject.RemoveAll(p => Data.OimMessageData.messageList.Select(m => m.messageId).Contains(p.messageId));
            Data.OimMessageData.messageList.AddRange(r.reDataObject);
            return r;
        }

        /// <summary>
        /// 开启自动获取消息
        /// </summary>
        public static void StartAtuoGetMessage()
        {
            // Stops any running poller first, so at most one polling thread is started by this
            // method.
            StopAtuoGetMessage();
            if (HaveNewMessage != null)
            {
                foreach (var d in HaveNewMessage.GetInvocationList())
                {
                    HaveNewMessage -= d as HaveNewMessage;
                }
            }
            // A new Thread is a foreground thread by default, so the endless loop keeps the
            // process alive until StopAtuoGetMessage runs.
            threadAutoGetMessage = new Thread(AtuoGetMessage);
            threadAutoGetMessage.Start();
        }
        /// <summary>
        /// 停止自动获取消息
        /// </summary>
        public static void StopAtuoGetMessage()
        {
            if (threadAutoGetMessage != null)
            {
                threadAutoGetMessage.Abort();
                // Clearing the field makes later Stop calls do nothing and lets Start create a
                // fresh thread.
                threadAutoGetMessage = null;
            }
        }
        static Thread threadAutoGetMessage;
        /// <summary>
        /// 腾讯获取消息前置校验
        /// </summary>
        public static void TxImGetOimMessageOnes()
        {
            // Tests IsUseTx the opposite way from AtuoGetMessage, so this one-off pull runs only
            // while polling skips its work.
            if (OimClientConfig.CheckConfigIsDone() && OimSessionData.CheckRegisterSessionDone() &&
              OimClientConfig.IsUseTx)
            {
                GetMessagesList();
            }
        }

        public static void GetMessagesList()
        {
            var r = GetMessages();
            // state 1 marks success. Receipts go out for every fetched id, including ones dropped
            // below as duplicates, and before the event fires. The receipt's own result is not
            // checked.
            if (r.state == 1 && r.reDataObject != null && r.reDataObject.Any())
            {
                if (OimClientConfig.IsReceipt)
                {
                    ClientMessage.MessageReceipt(new MessageReceiptModel()
                    {
                        messageId = r.reDataObject.Select(p => p.messageId).ToList()
                    });
                }
                foreach (var remsg in r.reDataObject)
                {
                    remsg.messageBody = remsg.messageBody;
                }
                r.reDataObject.RemoveAll(p => Data.OimMessageData.messageList.Select(m => m.messageId).Contains(p.messageId));
                Data.OimMessageData.messageList.AddRange(r.reDataObject);
                // The event fires only when at least one message survived the duplicate filter.
                if (r.reDataObject.Any())
                {
                    HaveNewMessage?.Invoke(r.reDataObject);
                }
            }
        }


        private static void AtuoGetMessage()
        {
            // Interval is read once, so a later change takes effect only when polling is
            // restarted.
            var interval = OimClientConfig.Interval;
            while (true)
            {
                try
                {
                    if (OimClientConfig.CheckConfigIsDone() && OimSessionData.CheckRegisterSessionDone() &&
                        !OimClientConfig.IsUseTx)
                    {
                        GetMessagesList();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop goes on; the sleep still runs, so a failing
                    // call is retried once per interval.
                    Console.WriteLine("{0} 消息处理失败,原因：{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ex.Message);
                }
                Thread.Sleep(interval);
            }
        }

        /// <summary>
        /// 更新新消息
        /// </summary>
        /// <param name="remessagelist"></param>
        public static void HaveNewTimMsg(List<OutMessageData> remessagelist)
        {
            // Unlike GetMessagesList, no duplicate check is made before appending.
            Data.OimMessageData.messageList.AddRange(remessagelist);
            HaveNewMessage?.Invoke(remessagelist);
        }
    }
}
