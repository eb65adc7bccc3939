/*
 * Keeps printer maintenance records in two parallel tables on the "jalvarix" connection. Rows in
 * t_printer_maintenance carry an isQC marker; Insert_QC writes t_printer_maintenance_qc without
 * that column. Both tables are filled from PrinterMaintenanceModel and looked up by the repaired
 * printer's mac_new. SelectInfoTop1ByPur_lot searches by sheet_lot, and SelectSheetExist checks a
 * sheet_lot against opur_pur2 in LANDETEC2019 through SQLHelperLANDETEC. The lookups named Top1
 * use no TOP clause: they return all matching rows and rely on ORDER BY to put the wanted row
 * first.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Dal
{
    public class Dal_PrinterMaintenance
    {
        public DataTable SelectAll()
        {
            // Newest sheet_date first across all rows of t_printer_maintenance. Rows in
            // t_printer_maintenance_qc are not included.
            string sql = "select * from t_printer_maintenance order by sheet_date desc ";
            return SQLHelper.QueryDataTable("jalvarix", sql, null, CommandType.Text);
        }

        public int UpdateByID(PrinterMaintenanceModel printerMaintenanceModel)
        {
            // Only mac and rem are rewritten for the matching id. mac_new, sheet_lot,
            // unphenomenonac, isQC and the other columns keep their inserted values.
            string sql = "update t_printer_maintenance set mac=@mac,rem=@rem where id=@id ";
            SqlParameter[] paras = new SqlParameter[]{new SqlParameter("@id", printerMaintenanceModel.id),
                                                      new SqlParameter("@mac", printerMaintenanceModel.mac), 
                                                      new SqlParameter("@rem", printerMaintenanceModel.rem)};
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        public int Insert(PrinterMaintenanceModel printerMaintenanceModel)
        {
            // The caller supplies id and pur_lot_no. The model's reason_analysis,
            // maintenance_record and maintenance_man are not written. isQC is part of this insert
            // but not of Insert_QC.
            string sql = "insert into t_printer_maintenance (id, sheet_date, sheet_no, line, sheet_lot, unphenomenonac, qty, mac, mac_new, pur_lot_no,isQC,unphenomenonac1) values (@id,@sheet_date,@sheet_no,@line,@sheet_lot,@unphenomenonac,@qty,@mac,@mac_new,@pur_lot_no,@isQC,@unphenomenonac1);";
            SqlParameter[] paras = new SqlParameter[] {
                                                       new SqlParameter("@id", printerMaintenanceModel.id),
                                                       new SqlParameter("@sheet_date", printerMaintenanceModel.sheet_date),
                                                       new SqlParameter("@sheet_no", printerMaintenanceModel.sheet_no),
                                                       new SqlParameter("@line", printerMaintenanceModel.line),
                                                       new SqlParameter("@sheet_lot", printerMaintenanceModel.sheet_lot),
                                                       new SqlParameter("@unphenomenonac", printerMaintenanceModel.unphenomenonac),
                                                       new SqlParameter("@qty", printerMaintenanceModel.qty),
                                                       new SqlParameter("@mac", printerMaintenanceModel.mac),
                                                       new SqlParameter("@mac_new", printerMaintenanceModel.mac_new),
                                                       new SqlParameter("@pur_lot_no", printerMaintenanceModel.pur_lot_no ),
                                                       new SqlParameter("@isQC", printerMaintenanceModel.isQC),
                                                       new SqlParameter("@unphenomenonac1", printerMaintenanceModel.unphenomenonac1)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        public DataTable SelectInfoTop1ByMac(string mac)
        {
            // Matches on mac_new, the printer's MAC after repair, not on mac. All matching rows
            // come back, newest sheet_date first, so row 0 is the latest record for that printer
            // and no rows means none exists.
            string sql = "select * from t_printer_maintenance  where mac_new=@mac order by sheet_date desc ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@mac", mac)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }


        public DataTable SelectInfoTop1ByPur_lot(string sheet_lot)
        {
            // Filters on sheet_lot, whatever the method name says. Sorting pur_lot_no descending
            // puts the highest number first: if a sheet_lot has rows numbered 1, 2 and 3, row 0
            // holds 3.
            string sql = "select * from t_printer_maintenance  where sheet_lot=@sheet_lot order by pur_lot_no desc ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@sheet_lot", sheet_lot)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }

        public DataTable SelectInfoTop1ByMac_QC(string mac)
        {
            // Same lookup as SelectInfoTop1ByMac, but against t_printer_maintenance_qc. Records
            // written by Insert_QC are found here; records written by Insert are not.
            string sql = "select * from t_printer_maintenance_qc  where mac_new=@mac order by sheet_date desc ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@mac", mac)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }

        public int Insert_QC(PrinterMaintenanceModel printerMaintenanceModel)
        {
            // Mirrors Insert into t_printer_maintenance_qc with the same parameters minus isQC, so
            // the model's isQC value is not stored for these rows.
            string sql = "insert into t_printer_maintenance_qc (id, sheet_date, sheet_no, line, sheet_lot, unphenomenonac, qty, mac, mac_new, pur_lot_no, unphenomenonac1) values (@id,@sheet_date,@sheet_no,@line,@sheet_lot,@unphenomenonac,@qty,@mac,@mac_new,@pur_lot_no, @unphenomenonac1);";
            SqlParameter[] paras = new SqlParameter[] {
                                                       new SqlParameter("@id", printerMaintenanceModel.id),
                                                       new SqlParameter("@sheet_date", printerMaintenanceModel.sheet_date),
                                                       new SqlParameter("@sheet_no", printerMaintenanceModel.sheet_no),
                                                       new SqlParameter("@line", printerMaintenanceModel.line),
                                                       new SqlParameter("@sheet_lot", printerMaintenanceModel.sheet_lot),
                                                       new SqlParameter("@unphenomenonac", printerMaintenanceModel.unphenomenonac),
                                                       new SqlParameter("@qty", printerMaintenanceModel.qty),
                                                       new SqlParameter("@mac", printerMaintenanceModel.mac),
                                                       new SqlParameter("@mac_new", printerMaintenanceModel.mac_new),
                                                       new SqlParameter("@pur_lot_no", printerMaintenanceModel.pur_lot_no ),
                                                       new SqlParameter("@unphenomenonac1", printerMaintenanceModel.unphenomenonac1)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        public DataTable SelectSheetExist(string sheet_lot)
        {
            // Uses a separate helper and the LANDETEC2019 database. NOLOCK can return rows from
            // transactions that have not committed. Returns an empty table when the sheet_lot does
            // not exist.
            string sql = "SELECT sheet_lot FROM LANDETEC2019..opur_pur2 WITH(NOLOCK) where sheet_lot=@sheet_lot ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@sheet_lot", sheet_lot)
                                                      };
            // Only sheet_lot is selected, so the row count is what counts here, and a sheet_lot
            // stored more than once comes back as that many rows.
            return SQLHelperLANDETEC.QueryDataTable("LANDETEC2019", sql, paras, CommandType.Text);
        }
    }
}
