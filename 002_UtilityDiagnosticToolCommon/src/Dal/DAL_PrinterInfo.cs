/*
 * Reads the printer models marked supported (support_flag '1') from tb_sn_rule, sorted by
 * serial_number. Columns are renamed to the property names PrinterInfoModel uses, such as
 * printerName, printerSN, dpi and bBluetooth.
 */
using System.Data;
using System.Data.SqlClient;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool.Common.Dal
{
    class DAL_PrinterInfo
    {
        internal DataTable SelectPrinterInfo()
        {
            string sql = "select t.internal_model as 'printerName',t.external_model as 'printerNameEx',t.series as 'printerSeries',t.serial_number as 'printerSN',t.printer_dpi as 'dpi',t.support_flag as 'bUDT',t.blue_support_flag as 'bBluetooth',t.usb_support_flag as 'bUSB',t.wifi_support_flag FROM tb_sn_rule  t where t.support_flag='1' order by t.serial_number asc  ";
            SqlParameter[] paras = new SqlParameter[] { };
            return SQLHelper.QueryDataTable("jalvarix", sql, paras, CommandType.Text);
        }
    }
}
