/*
 * Returns DAL_PrinterInfo's printer table unchanged, with a new data-access object for each call.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class BLL_PrinterInfo
    {
        public DataTable SelectPrinterInfo()
        {
            return new DAL_PrinterInfo().SelectPrinterInfo();
        }
    }
}
