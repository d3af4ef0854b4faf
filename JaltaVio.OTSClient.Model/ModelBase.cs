/*
 * Turns any object into compact JSON text in which every null value, at any depth, is written as
 * an empty string. ToString uses this for the instance itself.
 */
using System;
using Newtonsoft.Json.Linq;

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
            JToken token = jsonObject == null ? JValue.CreateNull() : JToken.FromObject(jsonObject);
            ReplaceNulls(token);
            return token.ToString(Newtonsoft.Json.Formatting.None);
        }

        private static void ReplaceNulls(JToken token)
        {
            // A null object therefore gives the text "" rather than null.
            if (token.Type == JTokenType.Null)
            {
                ((JValue)token).Value = "";
                return;
            }
            foreach (JToken child in token.Children())
                ReplaceNulls(child);
        }
    }
}
