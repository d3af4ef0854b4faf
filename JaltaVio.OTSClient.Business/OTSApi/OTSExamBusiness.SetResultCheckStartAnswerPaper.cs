/*
 * Builds ResultCheckStartAnswerPaper objects that tell the caller where the exam flow goes next.
 * The older builder copies its four values as given. The newer pair first expands a single check
 * type into page, start and end check settings, then the full overload fills the result and
 * derives isFaceTest. That full overload also sets the shared static CheckList.IsCameraExam flag
 * as a side effect.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    public static partial class OTSExamBusiness
    {
        #region 设定考试跳转方式

        /// <summary>
        /// Derives nothing and leaves CheckList untouched, unlike the newer overloads.
        /// </summary>
        private static ResultCheckStartAnswerPaper setResultCheckStartAnswerPaper(string goWhere, string message, int state, int isFaceTest)
        {
            return new ResultCheckStartAnswerPaper()
            {
                goWhere = goWhere,
                message = message,
                state = state,
                isFaceTest = isFaceTest
            };
        }

        /// <summary>
        /// Expands one check type into page, start and end settings, then delegates to the full
        /// overload.
        /// </summary>
        private static ResultCheckStartAnswerPaper setResultCheckStartAnswerPaperNew(enumGoWhere examGoWhere
            , enumExamType examType, enumExamCheckType checkType, enumNavType navType, string message
            , string answerPaperData = "")
        {
            // With these defaults, any check type other than Options or Video (for example
            // NoCheck) gives NoCheck on all three settings.
            enumExamPageCheckType examPageCheckType = enumExamPageCheckType.NoCheck;
            enumExamCheckType stratExamCheckType = enumExamCheckType.NoCheck;
            enumExamCheckType endExamCheckType = enumExamCheckType.NoCheck;

            switch (checkType)
            {
                // For example, Options gives Check, Options, Options, and Video gives Check,
                // Video, Video.
                case enumExamCheckType.Options:
                    examPageCheckType = enumExamPageCheckType.Check;
                    stratExamCheckType = enumExamCheckType.Options;
                    endExamCheckType = enumExamCheckType.Options;
                    break;
                case enumExamCheckType.Video:
                    examPageCheckType = enumExamPageCheckType.Check;
                    stratExamCheckType = enumExamCheckType.Video;
                    endExamCheckType = enumExamCheckType.Video;
                    break;
            }
            return setResultCheckStartAnswerPaperNew(examGoWhere, examType, examPageCheckType, stratExamCheckType
                , endExamCheckType, navType, message, answerPaperData);
        }

        private static ResultCheckStartAnswerPaper setResultCheckStartAnswerPaperNew(enumGoWhere examGoWhere
            , enumExamType examType, enumExamPageCheckType examPageCheckType, enumExamCheckType stratExamCheckType
            , enumExamCheckType endExamCheckType, enumNavType navType, string message
            , string answerPaperData = "")
        {
            var resultData = new ResultCheckStartAnswerPaper()
            {
                examGoWhere = examGoWhere,
                message = message,
                navType = navType,
                examType = examType,
                examPageCheckType = examPageCheckType,
                stratExamCheckType = stratExamCheckType,
                endExamCheckType = endExamCheckType,
                answerPaperData = answerPaperData
            };
            // isFaceTest is 1 only when the page check is Check. Each call then overwrites the
            // static CheckList.IsCameraExam, which becomes true only for a checked page with Front
            // navigation, so the most recently built result decides it.
            resultData.isFaceTest = examPageCheckType == enumExamPageCheckType.Check ? 1 : 0;

            //设置 CheckList.IsCameraExam 属性
            CheckList.IsCameraExam = examPageCheckType == enumExamPageCheckType.Check && navType == enumNavType.Front;
            return resultData;
        }


        #endregion
    }
}
