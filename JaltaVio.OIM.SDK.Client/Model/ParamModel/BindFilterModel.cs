/*
 * Request body carrying filter keys to bind, remove or list.
 */
using System.Collections.Generic;

namespace JaltaVio.OIM.SDK.Client.Model.ParamModel
{
    public class BindFilterModel
    {
        /// <summary>
        /// 过滤数组
        /// </summary>
        public List<string> filters { get; set; }
    }
}
