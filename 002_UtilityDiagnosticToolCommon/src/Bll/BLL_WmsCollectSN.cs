/*
 * Forwards each call unchanged to one DAL_WmsCollectSN held for the object's lifetime, so query
 * results and update counts come back exactly as the data layer returns them.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class BLL_WmsCollectSN
    {
        private readonly DAL_WmsCollectSN dal = new DAL_WmsCollectSN();

        public DataTable SelectWmsCollectSNByPurlot(string pur_lot)
        {
            return dal.SelectWmsCollectSNByPurlot(pur_lot);
        }

        public int UpdateFirmwareStateByID(string id, string isupdate)
        {
            return dal.UpdateFirmwareStateByID(id, isupdate);
        }

        /// <summary>
        /// Passes the five values in the same order that the DAL method takes them.
        /// </summary>
        public int UpdateByID(string id, string isfinish, string mac, string version, string Original_serial_number)
        {
            return dal.UpdateByID(id, isfinish, mac, version, Original_serial_number);
        }
    }
}
