/*
 * Delegates every lookup and insert to one Dal_PrinterMaintenance held for the instance, returning
 * its tables and row counts unchanged; the two inserts differ only in which DAL method they call.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class Bll_PrinterMaintenance
    {
        private readonly Dal_PrinterMaintenance dal = new Dal_PrinterMaintenance();

        public DataTable SelectSheetExist(string sheet_lot)
        {
            return dal.SelectSheetExist(sheet_lot);
        }

        public DataTable SelectInfoTop1ByPur_lot(string sheet_lot)
        {
            return dal.SelectInfoTop1ByPur_lot(sheet_lot);
        }

        public DataTable SelectInfoTop1ByMac(string mac)
        {
            return dal.SelectInfoTop1ByMac(mac);
        }

        public int Insert(PrinterMaintenanceModel printerMaintenanceModel)
        {
            return dal.Insert(printerMaintenanceModel);
        }

        /// <summary>
        /// Takes the same model as Insert and sends it to the DAL's QC insert instead.
        /// </summary>
        public int Insert_QC(PrinterMaintenanceModel printerMaintenanceModel)
        {
            return dal.Insert_QC(printerMaintenanceModel);
        }
    }
}
