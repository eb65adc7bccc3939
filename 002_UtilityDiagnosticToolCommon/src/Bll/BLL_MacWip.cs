/*
 * Passes the MAC lookup straight to DAL_MacWip, making a new data-access object for each call.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class BLL_MacWip
    {
        public DataTable SelectInfoTop1ByMac(string mac)
        {
            return new DAL_MacWip().SelectInfoTop1ByMac(mac);
        }
    }
}
