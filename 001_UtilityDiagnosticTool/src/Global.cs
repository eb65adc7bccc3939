/*
 * Static state shared by the whole process: the printer list, a service base address, and the
 * macExist status string with its starting text.
 */
using System.Collections.Generic;
using UtilityDiagnosticTool.Common.Model;
 
namespace UtilityDiagnosticTool
{
    public class Global
    {
        public static List<PrinterInfoModel> printerInfoModels { get; set; }
        public static string url = @"http://203.0.113.19:31688";

        public static string macExist="BT Not Exist";
    }
}
