using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.App.AppModel
{
    /// <summary>
    /// 终端下载数据对象
    /// </summary>
    public class OperationDownloadFile
    {
        /// <summary>
        /// 需要排查的科目
        /// </summary>
        public List<string> subjectMenu { get; set; }

        /// <summary>
        /// 文件信息
        /// </summary>
        public List<OperationFileItem> fileList { get; set; }
    }

    /// <summary>
    /// 操作文件项
    /// </summary>
    public class OperationFileItem
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string fileName { get; set; }

        /// <summary>
        /// 文件MD5
        /// </summary>
        public string fileMd5 { get; set; }

        /// <summary>
        /// 服务器文件路径
        /// </summary>
        public string filePath { get; set; }

        /// <summary>
        /// 本地科目目录
        /// </summary>
        public string localSubjectDir { get; set; }

        /// <summary>
        /// 本地学生目录
        /// </summary>
        public string localStudentDir { get; set; }

        /// <summary>
        /// 扩展名
        /// </summary>
        public string extName { get; set; }
    }

    /// <summary>
    /// 上传到服务器终端模型
    /// </summary>
    public class OperationUploadFileModel
    {
        /// <summary>
        /// 文件项
        /// </summary>
        public List<OperationFileItem> fileList { get; set; }
    }
}
