/*
 * Wraps one DAL_erp_FirmwareVersion kept for each instance; the lookup by purchase lot and version
 * and the insert of a FirmwareVersionModel both go straight through, with results unchanged.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class BLL_erp_FirmwareVersion
    {
        private readonly DAL_erp_FirmwareVersion dal = new DAL_erp_FirmwareVersion();

        public DataTable SelectFirmwareVersionByPurLot(string pur_lot, string version1)
        {
            return dal.SelectFirmwareVersionByPurLot(pur_lot, version1);
        }

        public int Insert(FirmwareVersionModel firmwareVersionModel)
        {
            return dal.Insert(firmwareVersionModel);
        }
    }
}
