using System;

namespace JaltaVio.OTSClient.Model
{
    public class ModelBase
    {
        public override string ToString()
        {
            return BuildJsonString(this);
        }

        public static string BuildJsonString(object jsonObject)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(jsonObject).Replace( "null","\'\'");
        }
    }
}
