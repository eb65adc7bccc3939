/*
 * Holds a firmware file path, a settings file path and two on/off switches.
 */
namespace UtilityDiagnosticTool.Common.Model
{
    public class T200TestModel
    {
        public string FirmwareFilePath { get; set; }
        public string SetFilePath { get; set; }
        public bool isPaperLearning { get; set; }
        public bool isAutoUpdate { get; set; }
    }
}
