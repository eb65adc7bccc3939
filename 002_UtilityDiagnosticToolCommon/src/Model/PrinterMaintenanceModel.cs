using System;

namespace UtilityDiagnosticTool.Common.Model
{
    /// <summary>
    /// Used for both t_printer_maintenance and t_printer_maintenance_qc. Only the non-QC insert
    /// writes isQC.
    /// </summary>
    public class PrinterMaintenanceModel
    {
        /// <summary>
        /// 唯一性
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime sheet_date { get; set; }
        /// <summary>
        /// 部门
        /// </summary>
        public string sheet_no { get; set; }
        /// <summary>
        /// 线别
        /// </summary>
        public string line { get; set; }
        /// <summary>
        /// 制造令
        /// </summary>
        public string sheet_lot { get; set; }
        /// <summary>
        /// 异常
        /// </summary>
        public string unphenomenonac { get; set; }
        /// <summary>
        /// Written next to unphenomenonac by both inserts. Neither update touches it.
        /// </summary>
        public string unphenomenonac1 { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 机种分析
        /// </summary>
        public string reason_analysis { get; set; }
        /// <summary>
        /// 保养记录
        /// </summary>
        public string maintenance_record { get; set; }
        /// <summary>
        /// 保养人
        /// </summary>
        public string maintenance_man { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string rem { get; set; }
        /// <summary>
        /// 打印机MAC
        /// </summary>
        public string mac { get; set; }
        /// <summary>
        /// 维修后的打印机MAC
        /// </summary>
        public string mac_new { get; set; }
        /// <summary>
        /// 序列值
        /// </summary>
        public int pur_lot_no { get; set; }

        public string isQC { get; set; }// "" 保养 1 QC 2 返修

        public PrinterMaintenanceModel()
        {
        }
    }
}
