/*
 * Lists the named commands as an enum with no explicit values, so each member's integer comes from
 * its position, starting at 0 for SSSGETDATE and rising by one per line.
 */
namespace UtilityDiagnosticTool
{
    public enum Command
    {
        SSSGETDATE,
        SSSGETJOURNEY,
        SSSGETVERSION,
        SSSGETTYPE,
        SSSGETCFG,
        SSSGETSN,
        SSSAUTOCHECK,
        SSSGETSENSOR,
        SSSCOMMTEST,
        SSSRESTORE,
        SSSSELFTEST,
        SSSLEARN,
        SSSPAPERSHORTAGE,
        SSSUPDATE,
        SSSCR,              //Cancel Reprint
        SSSRT,              //Repair Test
        SSSCW,
        SSSWSN,
        SSSGETTEMP,
        SSSGETCAP,
        SSSGETPAPER,
        SSSGETPRINTING,
        SSSCANCELPRINT,
        CheckPaper,
        BadSpotCheck,
        PaperFeedAccuracyTest,
        TestSample,
        ReadInfo,
        WritterInfo,
        SSSGETMAC,
        T200Sample1,
        T200Sample2,
        T200SampleTF,
        T200CheckCOM,
        T200CheckNet,
        NET_IP,
        UpdateSetConfig1903,
        SSSSTATE,
        SSSGETSTATE,
        WIFI_GET_BLE_MAC,
        SSSAUTODETECTCHECK,
        /// <summary>
        /// New members go after this one, because inserting a member earlier would shift the number
        /// of every member below it.
        /// </summary>
        SSSCW_AutoCheckPaper,       //携带AutoCheckPaper状态的SSSCW工具指令
    }


}
