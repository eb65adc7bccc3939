/*
 * Looks up production-order data for one pur_lot from two views on the "jalvarix" connection and
 * returns raw DataTables. An unknown pur_lot gives no rows.
 */
using System.Data;
using System.Data.SqlClient;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Dal
{
    class DAL_VSfcmo
    {
        /// <summary>
        /// act_sfc.dbo.v_sfcmo
        /// </summary>
        /// <returns></returns>
        internal DataTable SelectByPur_lot(string pur_lot)
        {
            // Only bigclass=2 rows come back, and only the four columns that match VSfcmoModel's
            // first four properties.
            string sql = @"SELECT type_name2,pur_lot,sheet_lot,sheet_qty FROM dbo.v_sfcmo where bigclass=2 and pur_lot=@pur_lot";//bigclass=2║е╫Р
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@pur_lot", pur_lot)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }

        internal DataTable SelectPcbaByPur_lot(string pur_lot)
        {
            // Aliasing mo_lot as pur_lot gives the result a pur_lot column, as SelectByPur_lot's
            // result has. Rows whose orders value is null are dropped.
            string sql = @"SELECT *,mo_lot as pur_lot FROM ov_dispath_pcba WHERE orders IS NOT NULL and mo_lot = @pur_lot";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@pur_lot", pur_lot)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }
    }
}
