/*
 * Three photo-taking states; the alias names share values, so Wait, NoTake and notUse compare
 * equal.
 */
namespace JaltaVio.OTSClient.AppData
{
    public enum enumTakeState
    {
        notUse = 0,
        takeing = 1,
        over = 2,
        // 抽拍流程沿用的同义名称
        Wait = notUse, NoTake = notUse, NotTake = notUse,
        Began = takeing,
        Finish = over, FaceHaveSucess = over
    }
}
