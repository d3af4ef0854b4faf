/*
 * Restores locally saved temporary answers into an exam paper returned when answering starts. The
 * method parses the response's JSON payload and looks up the local save for its answer-paper
 * record. It fills in any question or subquestion answer that the server left empty. It then
 * writes the payload back as JSON text.
 */
using JaltaVio.OTSClient.Model;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    public static partial class OTSExamBusiness
    {
        /// <summary>
        /// Takes a response whose data property holds JSON text and returns the same object, with
        /// data replaced by the reserialized, possibly merged, paper.
        /// </summary>
        private static object AddLocalTempDataToStartAnswerPape(dynamic data)
        {
            try
            {
                if (data != null)
                {
                    dynamic answerData = Json.ToObject<object>(data.data.ToString());
                    // The local save is keyed by the answer-paper record id. An empty string skips
                    // merging, but the payload is still rewritten at the end.
                    string localTempData = GetLocalTempSaveAnswerPaper(answerData.answerPaperRecordId.ToString());
                    if (localTempData != "" && answerData.paper != null)
                    {
                        var localTempSaveAnswerPaper = Json.ToObject<JaltaVio.OTSClient.Model.Api.OTSService.ParamsTempSaveAnswerPaper>(localTempData);
                        // The saved record nests a second JSON document in paperAnswerResult. Its
                        // questionAnswerList holds the per-question answers.
                        dynamic paperAnswerObj = Json.ToObject<object>(localTempSaveAnswerPaper.paperAnswerResult.ToString());
                        // The list starts empty, so the Any check below skips merging when
                        // paperAnswerObj is null.
                        var localTempSaveAnswerPaperList = new List<JaltaVio.OTSClient.Model.Api.OTSService.LocalTempSaveDataItem>() { };
                        if (paperAnswerObj != null)
                        {
                            localTempSaveAnswerPaperList = Json.ToObject<List<JaltaVio.OTSClient.Model.Api.OTSService.LocalTempSaveDataItem>>(paperAnswerObj.questionAnswerList.ToString());
                        }
                        if (localTempSaveAnswerPaperList.Any())
                        {
                            foreach (var part in answerData.paper.psOutputDto)
                            {
                                if (part.paperQuestionList != null)
                                {
                                    foreach (var question in part.paperQuestionList)
                                    {
                                        // For composite questions, answers are stored per
                                        // subquestion. The parent's local entry is matched first,
                                        // then each subquestion is matched by id in that entry's
                                        // subQuestionAnswerList.
                                        if (question.answerMode.ToString() == "Composite")
                                        {
                                            if (question.subqustionList != null)
                                            {
                                                var localQuestionItem = localTempSaveAnswerPaperList.FirstOrDefault(p => p.questionId == question.questionId.ToString());
                                                if (localQuestionItem != null)
                                                {
                                                    foreach (var sq in question.subqustionList)
                                                    {
                                                        // A local answer is used only where the server's
                                                        // content is null, so a server answer always wins.
                                                        // For example, with server content null and a local
                                                        // entry for the same question id, the local content
                                                        // is filled in. With server content present, the
                                                        // local entry is ignored.
                                                        if (sq != null && sq.answerRecord != null && sq.questionId != null && sq.answerRecord.content == null)
                                                        {
                                                            var localSchildQuestionItem = localQuestionItem.subQuestionAnswerList.FirstOrDefault(p => p.questionId == sq.questionId.ToString());
                                                            if (localSchildQuestionItem != null)
                                                            {
                                                                // Local content is kept as JSON text, so it is
                                                                // parsed into an object before assignment and
                                                                // becomes nested structure rather than a quoted
                                                                // string.
                                                                sq.answerRecord.content = Json.ToObject<object>(localSchildQuestionItem.content);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (question != null && question.answerRecord != null && question.questionId != null && question.answerRecord.content == null)
                                            {
                                                // Ids are compared as strings, because the dynamic
                                                // questionId is converted with ToString while the
                                                // local items hold string ids.
                                                var localQuestionItem = localTempSaveAnswerPaperList.FirstOrDefault(p => p.questionId == question.questionId.ToString());
                                                if (localQuestionItem != null)
                                                {
                                                    question.answerRecord.content = Json.ToObject<object>(localQuestionItem.content);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    data.data = answerData.ToString();
                }
            }
            catch (System.Exception ex)
            {
                // If an exception occurs, it is logged and data is returned. Its data property is
                // only reassigned at the end of the try block.
                LogHelper.WriteErrorLog("OTSExamBusiness.AddLocalTempDataToStartAnswerPape()", 7, ex);
            }
            return data;
        }
    }
}
