/*
 * Callback signature that receives a batch of OutMessageData items as one list.
 */
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using System.Collections.Generic;

namespace JaltaVio.OIM.SDK.Client.Facade
{
    public delegate void HaveNewMessage(List<OutMessageData> messageList);
}
