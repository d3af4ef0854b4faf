/*
 * Builds the JSON body for submitting an exam's answers by copying fields from a dynamic exam
 * record into a ResultAnswerData and serializing it. Answered questions under each section of the
 * paper are flattened into paperAnswerResult.questionAnswerList. A composite question becomes one
 * entry with its answered sub-questions nested inside it, and any other question becomes its own
 * entry. A null input still returns the serialized default object.
 */
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils.Json;
using System.Collections.Generic;


namespace JaltaVio.OTSClient.Business.OTSApi
{
    public static partial class OTSExamBusiness

    {
        #region ws_exam_v1_uploadAnswer 提交答案

        private static string creatAnswer(dynamic data)

        {
            ResultAnswerData dt = new ResultAnswerData();
            if (data != null)
            {
                dt.arrangementId = data.arrangementId;
                dt.studentTestActivityScoreId = data.studentTestActivityScoreId;
                dt.answerPaperRecordId = data.answerPaperRecordId;
                dt.temp = 0;
                dt.userFaceImageUrl =data.userFaceImageUrl;
                // The nested result repeats the record id set just above, so this assignment must
                // come after it.
                dt.paperAnswerResult.answerPaperRecordId = dt.answerPaperRecordId;
                // Starts an empty list that the loops below append to, one entry per answered
                // question or per composite question.
                dt.paperAnswerResult.questionAnswerList = new List<ResultQuestionAnswerList>();
                dt.delayPapersAutoGradePolicy = data.delayPapersAutoGradePolicy;
                dt.canNotEnterOverTimes= data.canNotEnterOverTimes;
                
                // Both values are read through dynamic binding, so a run-time failure here is
                // swallowed. If the second assignment fails, the first keeps its copied value and
                // the second keeps its default.
                try
                {
                    dt.soundRecordingQuestionAnswerTimes = data.soundRecordingQuestionAnswerTimes;
                    dt.videoAndAudioPlaybackTimes = data.videoAndAudioPlaybackTimes;
                }
                catch
                {

                }
                // Without a paper, the answer list stays empty and sourceIp is never assigned.
                if (data.paper!= null)
                {
                    dt.judgementmode= data.paper.judgementmode;
                    foreach (var item in data.paper.psOutputDto)
                    {
                        if (item.paperQuestionList!=null)
                        {
                            foreach (var itemChild in item.paperQuestionList)
                            {
                                if (itemChild != null)
                                {
                                    // This is an exact, case-sensitive string match, so any other
                                    // spelling takes the single-answer path below.
                                    if (itemChild.answerMode == "Composite")
                                    {
                                        // A composite question with no questionId is dropped along
                                        // with all of its sub-answers.
                                        if (itemChild.questionId != null)
                                        {
                                            ResultQuestionAnswerList questionAnswerList = new ResultQuestionAnswerList();
                                            questionAnswerList.questionId = itemChild.questionId;
                                            questionAnswerList.subQuestionAnswerList = new List<ResultQuestionAnswerList>();
                                            // The composite entry is added even when none of its
                                            // sub-questions were answered. For example, three
                                            // sub-questions with one answered give an entry
                                            // holding one sub-answer, and with none answered the
                                            // entry holds an empty list.
                                            if (itemChild.subqustionList!=null)
                                            {
                                                foreach (var item2 in itemChild.subqustionList)
                                                {
                                                    // Sub-questions without an id or without answer
                                                    // content are skipped rather than sent as blanks.
                                                    if (item2 != null && item2.answerRecord != null && item2.questionId != null && item2.answerRecord.content != null)
                                                    {
                                                        List<ResultQuestionAnswerList> resultQuestionAnswer = questionAnswerList.subQuestionAnswerList;
                                                        var resultQuestion = new ResultQuestionAnswerList();
                                                        resultQuestion.questionId = (string)item2.questionId;
                                                        // The content is serialized again on its own, so the
                                                        // content field carries JSON text inside the outer
                                                        // JSON.
                                                        resultQuestion.content = Json.ToJson(item2.answerRecord.content);
                                                        resultQuestionAnswer.Add(resultQuestion);
                                                    }
                                                }
                                            }
                                            dt.paperAnswerResult.questionAnswerList.Add(questionAnswerList);
                                            
                                        }
                                    }
                                    else
                                    {
                                        // Unanswered questions, meaning those with no record or no
                                        // content, are left out of the submission.
                                        if (itemChild.answerRecord != null && itemChild.questionId != null && itemChild.answerRecord.content != null)
                                        {
                                            List<ResultQuestionAnswerList> resultQuestionAnswer = dt.paperAnswerResult.questionAnswerList;
                                            var resultQuestion = new ResultQuestionAnswerList();
                                            resultQuestion.questionId = (string)itemChild.questionId;
                                            resultQuestion.content= Json.ToJson(itemChild.answerRecord.content);
                                            resultQuestionAnswer.Add(resultQuestion);
                                        }

                                    }
                                }



                            }

                        }


                    }
                    // sourceIp is set to an empty string only when a paper is present.
                    dt.sourceIp = "";
                }
               
            }
          
            // The result is serialized in every case, including when data was null.
            return Json.ToJson(dt);
        }

        #endregion

    }
}
