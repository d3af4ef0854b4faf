using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Facade;
using JaltaVio.OIM.SDK.Client.Model.ParamModel;
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using JaltaVio.OTSClient.Model.App.AppModel.OIM;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.Business.OIM
{
    /// <summary>
    /// OIM 消息业务：会话、用户、过滤器（名称为 类型_关键字）、消息列表与已读
    /// </summary>
    public static class OimBusiness
    {
        public static ResultData<SessionData> RegisterSession()
        {
            LoadOimConfig.BindFilterList.Clear();
            return ClientSession.RegisterSession();
        }

        public static ResultData<string> BindUser(string userName, string realName)
        {
            return ClientSession.BindUserInfo(new BindUserInfoModel { userName = userName, realName = realName });
        }

        public static ResultData<string> BindFilter(OimFilterType filterType, string key)
        {
            var filterName = $"{filterType}_{key}";
            if (!LoadOimConfig.BindFilterList.Any(p => p.FilterName == filterName))
                LoadOimConfig.BindFilterList.Add(new OimBindFilter { FilterType = filterType, FilterName = filterName });
            return ClientFilter.BindFilter(new BindFilterModel { filters = new List<string> { filterName } });
        }

        /// <summary>
        /// 解绑过滤器，完成后执行 callBack
        /// </summary>
        public static void RemoveFilter(List<string> filterNames, Action callBack)
        {
            if (filterNames.Any())
            {
                LoadOimConfig.BindFilterList.RemoveAll(p => filterNames.Contains(p.FilterName));
                ClientFilter.RemoveFilter(new BindFilterModel { filters = filterNames });
            }
            callBack?.Invoke();
        }

        /// <summary>
        /// 已收到的消息列表（按类型、未读筛选，按时间倒序分页）
        /// </summary>
        public static OimMessageListModel GetMessageList(OimGetMessageListParamModel param)
        {
            var list = OimMessageData.messageList.Where(p => (string.IsNullOrEmpty(param.messageType) || param.messageType == "none" || p.messageType == param.messageType)
                && (!param.onlyUnread || !p.isRead)).OrderByDescending(p => p.messageTime).ToList();
            var page = param.cutPageData ?? new OimCutPageParamModel();
            int pageNo = page.pageNo ?? 1, pageSize = page.pageSize ?? 10;
            page.rowCount = list.Count;
            page.pageCount = (list.Count + pageSize - 1) / pageSize;
            return new OimMessageListModel
            {
                cutPageData = page,
                messageList = Json.ToObject<List<Model.App.AppModel.OIM.OutMessageData>>(Json.ToJson(list.Skip((pageNo - 1) * pageSize).Take(pageSize)))
            };
        }

        public static ResultData<string> MessageIsRead(OimReadMessageParamModel param)
        {
            OimMessageData.messageList.Where(p => p.messageId == param.messageId).ToList().ForEach(p => p.isRead = true);
            return ClientMessage.MessageIsRead(new MessageReceiptModel { messageId = new List<Guid> { param.messageId } });
        }
    }
}
