using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsUserFPSettings
    { 
    }

    /// <summary>
    /// Tree node: children holds the same type and is null unless set. The @ on params is needed
    /// because params is a C# keyword; the member name stays params.
    /// </summary>
    public class ResultUserFPSettings
    {
        // realName : 真实姓名
        public string realName { set; get; }
        // level : 级别
        public int level { set; get; }
        // name : 名称
        public string name { set; get; }
        // html : 自定义html代码
        public string html { set; get; }
        // id : id
        public string id { set; get; }
        // page : 页面
        public string page { set; get; }
        // type : 类型
        public string type { set; get; }
        // params : 参数参数
        public string @params { set; get; }
        // uesrName : 用户名
        public string uesrName { set; get; }
        // userId : 用户ID
        public string userId { set; get; }
        // tenant : 租户
        public string tenant { set; get; }

        public List<ResultUserFPSettings> children { set; get; }
    }
}
