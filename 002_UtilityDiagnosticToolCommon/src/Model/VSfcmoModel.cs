namespace UtilityDiagnosticTool.Common.Model
{
    /// <summary>
    /// A row from dbo.v_sfcmo or ov_dispath_pcba.
    /// </summary>
    public class VSfcmoModel
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        public string type_name2 { get; set; }
        /// <summary>
        /// 生產單號
        /// </summary>
        public string pur_lot { get; set; }
        /// <summary>
        /// 制造令
        /// </summary>
        public string sheet_lot { get; set; }
        /// <summary>
        /// 制造令数量
        /// </summary>
        public decimal sheet_qty { get; set; }
        /// <summary>
        /// 客供SN
        /// </summary>
        public string sn_qz { get; set; }
        /// <summary>
        /// 料號
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 品名
        /// </summary>
        public string part_name { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string part_spec { get; set; }
        /// <summary>
        /// 料件属性 9111  9112
        /// </summary>
        public string part_attr { get; set; }
        /// <summary>
        /// Firmware檔名
        /// </summary>
        public string fname { get; set; }
        /// <summary>
        /// Fw機種名稱
        /// </summary>
        public string type_name { get; set; }
        /// <summary>
        /// 版本   计算出的
        /// </summary>
        public string versions { get; set; }
        /// <summary>
        /// 排序 升序   计算出的
        /// </summary>
        public string orders { get; set; }
    }
}
