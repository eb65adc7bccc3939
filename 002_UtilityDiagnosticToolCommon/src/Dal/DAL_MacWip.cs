/*
 * Wraps tb_mac_wip, which ties a pur_lot to a printer mac with datetime, rem, version and
 * line_code. Each of the four calls goes through SQLHelper on the "jalvarix" connection and hands
 * back its DataTable or int result unchanged. Writes take their values from a MacWipModel. Reads
 * return raw DataTables and are never mapped back into models here.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Dal
{
    /// <summary>
    /// Reads and writes tb_mac_wip through the "jalvarix" connection.
    /// </summary>
    class DAL_MacWip
    {
        /// <summary>
        /// Returns every row with all columns, oldest datetime first.
        /// </summary>
        internal DataTable SelectAll()
        {
            string sql = "select * from tb_mac_wip order by datetime asc ";
            return SQLHelper.QueryDataTable("jalvarix", sql, null, CommandType.Text);
        }

        /// <summary>
        /// Overwrites pur_lot, mac, datetime, rem and version on the row whose id matches.
        /// line_code is not in the SET list, so the row keeps the line_code it was inserted with.
        /// If no id matches, nothing changes.
        /// </summary>
        internal int UpdateByID(MacWipModel macWipModel)
        {
            string sql = "update tb_mac_wip set pur_lot=@pur_lot,mac=@mac,datetime=@datetime,rem=@rem,version=@version where id=@id ";
            SqlParameter[] paras = new SqlParameter[]{new SqlParameter("@id", macWipModel.id),
                                                       new SqlParameter("@pur_lot", macWipModel.pur_lot),
                                                       new SqlParameter("@mac", macWipModel.mac),
                                                       new SqlParameter("@datetime", macWipModel.datetime),
                                                       new SqlParameter("@rem", macWipModel.rem),
                                                       new SqlParameter("@version", macWipModel.version)};
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }

        /// <summary>
        /// The caller supplies id. All seven MacWipModel properties are written, including
        /// line_code, which UpdateByID never touches.
        /// </summary>
        internal int Insert(MacWipModel macWipModel)
        {
            string sql = "insert into tb_mac_wip (id, pur_lot, mac, datetime, rem, version, line_code) values (@id, @pur_lot, @mac, @datetime, @rem, @version, @line_code);";
            SqlParameter[] paras = new SqlParameter[] {
                                                       new SqlParameter("@id", macWipModel.id),
                                                       new SqlParameter("@pur_lot", macWipModel.pur_lot),
                                                       new SqlParameter("@mac", macWipModel.mac),
                                                       new SqlParameter("@datetime", macWipModel.datetime),
                                                       new SqlParameter("@rem", macWipModel.rem),
                                                       new SqlParameter("@version", macWipModel.version),
                                                       new SqlParameter("@line_code", macWipModel.line_code)
            };
            return SQLHelper.Execute("jalvarix", sql, paras, CommandType.Text);
        }


        public DataTable SelectInfoTop1ByMac(string mac)
        {
            // TOP 1 with update_time desc yields at most one row: the most recently updated record
            // for that mac, or no rows when the mac is unknown. The sort uses update_time, a
            // column MacWipModel does not carry, not the datetime column SelectAll sorts by.
            string sql = "select top 1 * from tb_mac_wip  where mac=@mac order by update_time desc ";
            SqlParameter[] paras = new SqlParameter[] {
                                                        new SqlParameter("@mac", mac)
                                                      };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }
    }
}
