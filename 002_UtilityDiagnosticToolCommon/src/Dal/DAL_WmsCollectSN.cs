/*
 * Reads a pur_lot's label rows from the view ov_print_bz and records per-unit progress in
 * tb_wms_collect_sn1, all on the "jalvarix" connection. The three updates differ in reach: two
 * change one row by id, and one changes every row of a pur_lot. Flag values such as isfinish and
 * isupdate are passed as strings and written as given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Dal
{
    class DAL_WmsCollectSN
    {
        internal DataTable SelectWmsCollectSNByPurlot(string pur_lot)
        {
            // Rows come back in ascending sn_no order, and a pur_lot with no rows gives an empty
            // result.
            string sql = "SELECT * FROM ov_print_bz where pur_lot=@pur_lot ORDER BY sn_no ASC ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@pur_lot", pur_lot)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }

        internal int UpdateByID(string id, string isfinish, string mac, string version, string Original_serial_number)
        {
            // update_time comes from this machine's local clock, not the database server's, so it
            // follows the PC's time zone and clock setting.
            DateTime now = DateTime.Now;

            string sql = "update tb_wms_collect_sn1 set isfinish=@isfinish,mac=@mac,version=@version,update_time=@update_time,Original_serial_number=@Original_serial_number where id=@id ";
            SqlParameter[] paras = new SqlParameter[]{
                                                       new SqlParameter("@isfinish", isfinish),
                                                       new SqlParameter("@mac", mac),
                                                       new SqlParameter("@version", version),
                                                       new SqlParameter("@update_time", now),
                                                       new SqlParameter("@Original_serial_number", Original_serial_number),
                                                       new SqlParameter("@id", id)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        internal int Update(string pur_lot, string isfinish, string isupdate)
        {
            // Touches every row that shares the pur_lot, so one call sets isfinish and isupdate
            // for the whole lot. mac, version and update_time are left as they are.
            string sql = "update tb_wms_collect_sn1 set isfinish=@isfinish,isupdate=@isupdate where pur_lot=@pur_lot ";
            SqlParameter[] paras = new SqlParameter[]{
                                                       new SqlParameter("@isfinish", isfinish),
                                                       new SqlParameter("@isupdate", isupdate),
                                                       new SqlParameter("@pur_lot", pur_lot)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        internal int UpdateFirmwareStateByID(string id, string isupdate)
        {
            // Changes only isupdate on one row and leaves isfinish, mac and update_time unchanged.
            string sql = "update tb_wms_collect_sn1 set isupdate=@isupdate where id=@id ";
            SqlParameter[] paras = new SqlParameter[]{
                                                       new SqlParameter("@isupdate", isupdate),
                                                       new SqlParameter("@id", id)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }
    }
}
