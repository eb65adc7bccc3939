namespace UtilityDiagnosticTool.Common.Model
{
    /// <summary>
    /// The Bluetooth test box in use and the results of one Bluetooth test.
    /// </summary>
    public class BLEModel
    {
        public string testBoxCom { get; set; }
        public string testBoxName { get; set; }
        public string SN { get; set; }
        public bool bBLEOK { get; set; }
        public bool bScanResult { get; set; }
        public bool bConnectResult { get; set; }
        public bool bReadSNResult { get; set; }
    }
}
