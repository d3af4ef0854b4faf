/*
 * Generic response wrapper holding a state, a message, the raw reData string and the parsed
 * reDataObject. reData travels as JSON. getReDataObject parses it directly. The keyed overload
 * first RSA-decrypts it with the server-to-client private key. That overload leaves reDataObject
 * untouched when reData is empty.
 */
using JaltaVio.OIM.SDK.Client.Utils;
using System;

namespace JaltaVio.OIM.SDK.Client.Model.ReturnModel
{
    /// <summary>
    ///  接口返回的基本数据类型
    /// </summary>
    public class ResultData<T>
    {
        public ResultData()
        {
            // Callers treat state 1 as success, so a result nobody filled in reads as failed.
            state = -1;
            reMsg = "defalut msg";
        }
        /// <summary>
        /// 返回状态
        /// </summary>
        public int state { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public string reData { get; set; }
        /// <summary>
        /// 返回描述
        /// </summary>
        public string reMsg { get; set; }
        /// <summary>
        /// 返回时间
        /// </summary>
        public DateTime reTime { get { return DateTime.Now; } }
        /// <summary>
        /// 返回结果的对象（对reData进行序列化）
        /// </summary>
        public T reDataObject { get; set; }

        public void setReData(T data)
        {
            this.reData = Json.ToJson(data);
        }
        public void getReDataObject()
        {
            this.reDataObject = Json.ToObject<T>(reData);
        }
        public void getReDataObject(string S2C_C_PrivateKey)
        {
            if (!Utils.Extend.Ext.IsEmpty(reData))
            {
                var text = Rsa.Decrypt(S2C_C_PrivateKey, reData);
                this.reDataObject = Json.ToObject<T>(text);
            }
        }
    }
}
