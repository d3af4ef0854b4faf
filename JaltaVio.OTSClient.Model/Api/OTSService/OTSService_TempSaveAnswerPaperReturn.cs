/*
 * Reply to a temporary answer-paper save, with all timing and success values kept as strings.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class TempSaveAnswerPaperReturnModel
    {
        public string currentTenant { get; set; }
        public string useTime { get; set; }
        public string delayTime { get; set; }
        public string paperTime { get; set; }
        public string successFlag { get; set; }
    }
}
