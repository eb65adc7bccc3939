/*
 * Nests three types. WebClientParaModel carries code, message, path and timestamp, plus one
 * WebClientParaDataModel in data, which describes a versioned file by versionNumber, fileUrl, md5
 * and status. WebClientParaExtraModel has no members and only fills the extra slot.
 */
namespace UtilityDiagnosticTool.Common.Model
{
    public class WebClientParaDataModel
    {
        public string id { get; set; }
        public string versionNumber { get; set; }
        public string fileUrl { get; set; }
        public string createTime { get; set; }
        public string name { get; set; }
        public string versionName { get; set; }
        public int status { get; set; }
        public string md5 { get; set; }
        public string systemArchitecture { get; set; }
        public string remark { get; set; }
    }
    public class WebClientParaExtraModel
    {
    }

    public class WebClientParaModel
    {
        public int code { get; set; }
        public string message { get; set; }
        public string path { get; set; }
        public WebClientParaDataModel data { get; set; }
        public WebClientParaExtraModel extra { get; set; }
        public string timestamp { get; set; }
    }
}
