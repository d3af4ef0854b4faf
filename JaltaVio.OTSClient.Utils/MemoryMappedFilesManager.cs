using System.Runtime.Serialization;

namespace JaltaVio.OTSClient.Utils
{
    #region 内存文件映射

    public class UBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName,
            string typeName)
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetType(typeName);
        }
    }

    #endregion 内存文件映射
}
