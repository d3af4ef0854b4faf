/*
 * Holds two static result wrappers for pre-exam notes: a single-note one created with status 0,
 * and a list one with default values; any caller can replace either.
 */
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.AppData
{
    public class PreExamNoteEntity
    {
        /// <summary>
        /// 考前须知
        /// </summary>
        public static OTSResultData<PreExamNote> preExamNote { get; set; } = new OTSResultData<PreExamNote> { status = 0 };
        /// <summary>
        /// 考前须知数据
        /// </summary>
        public static OTSResultData<List<PreExamNote>> preExamNotes { get; set; } = new OTSResultData<List<PreExamNote>>();
    }
}
