/*
 * Request body giving how many messages GetMessages asks for.
 */
namespace JaltaVio.OIM.SDK.Client.Model.ParamModel
{
    public class SessionFilterMessagesParamModel
    {
        public int GetCount { get; set; }
    }
}
