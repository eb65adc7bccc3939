/*
 * Stores and finds firmware-version records in tb_firmware_version on the "jalvarix" connection.
 * Insert writes eleven FirmwareVersionModel properties. SelectFirmwareVersionByPurLot finds a
 * pur_lot's records by version1, limited to sheet_sta '0'. SelectAllFirmwareVersion lists
 * everything in creation order. Each method hands the SQLHelper result back unchanged.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Dal
{
    /// <summary>
    /// Reads and writes tb_firmware_version through the "jalvarix" connection.
    /// </summary>
    public class DAL_erp_FirmwareVersion
    {
        public DataTable SelectAllFirmwareVersion()
        {
            // Returns all rows, oldest create_time first.
            string sql = "select * from tb_firmware_version order by create_time asc ";
            return SQLHelper.QueryDataTable("jalvarix", sql, null, CommandType.Text);
        }
        /// <summary>
        /// ╠э╝ю╣╠╝■░Ц▒╛(Firmware)╨┬╚╦  act-tb-firmware-version
        /// </summary>
        /// <param name="firmwareVersionModel"></param>
        /// <returns></returns>
        public int Insert(FirmwareVersionModel firmwareVersionModel)
        {
            // id and audit_date are absent from the column list, so the model's values for them
            // are ignored. sheet_sta is written from the model, and only rows whose value is '0'
            // are later found by SelectFirmwareVersionByPurLot.
            string sql = "insert into tb_firmware_version (create_time,cust_item_no,cust_type,pur_lot,item_no,part_name,part_spec,ord_sheet_qty,version,version1,sheet_sta) values (@create_time,@cust_item_no,@cust_type,@pur_lot,@item_no,@part_name,@part_spec,@ord_sheet_qty,@version,@version1,@sheet_sta);";
            SqlParameter[] paras = new SqlParameter[] {
                                                       new SqlParameter("@create_time", firmwareVersionModel.create_time),
                                                       new SqlParameter("@cust_item_no", firmwareVersionModel.cust_item_no),
                                                       new SqlParameter("@cust_type", firmwareVersionModel.cust_type),
                                                       new SqlParameter("@pur_lot", firmwareVersionModel.pur_lot),
                                                       new SqlParameter("@item_no", firmwareVersionModel.item_no),
                                                       new SqlParameter("@part_name", firmwareVersionModel.part_name),
                                                       new SqlParameter("@part_spec", firmwareVersionModel.part_spec),
                                                       new SqlParameter("@ord_sheet_qty", firmwareVersionModel.ord_sheet_qty),
                                                       new SqlParameter("@version", firmwareVersionModel.version),
                                                       new SqlParameter("@version1", firmwareVersionModel.version1),
                                                       new SqlParameter("@sheet_sta", firmwareVersionModel.sheet_sta)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        /// <param name="pur_lot"></param>
        /// <param name="version1"></param>
        /// <returns></returns>
        public DataTable SelectFirmwareVersionByPurLot(string pur_lot, string version1)
        {
            // pur_lot and version1 must both match exactly, and sheet_sta must be '0'. A record
            // inserted with any other sheet_sta, for example '1', is never returned here. Several
            // rows can come back, in no fixed order, since there is no ORDER BY.
            string sql = "select * from tb_firmware_version where  sheet_sta='0' and  pur_lot=@pur_lot and version1=@version1 ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@pur_lot", pur_lot),
                                                        new SqlParameter("@version1", version1)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }
    }
}
