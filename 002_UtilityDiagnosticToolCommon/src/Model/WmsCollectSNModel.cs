using System;

namespace UtilityDiagnosticTool.Common.Model
{
    /// <summary>
    /// One row of the WMS SN collection data. The initialisers keep sheet_qty, ord_sheet_qty,
    /// type_name and type_name1 from starting out null.
    /// </summary>
    public class WmsCollectSNModel
    {
        /// <summary>
        /// ┤˙┤╞╪Ие╡(®╨©й╙▌╞╔wms-collect-snмФ╢╙╜е©╓╚ло▒╠Т)
        /// </summary>
        public string id { get; set; } // varchar(200) NOT NULL
        /// <summary>
        /// ©х©╒S/N
        /// </summary>
        public string sn_no { get; set; } // varchar(200) NULL
        /// <summary>
        /// ╙п├и©§╩§
        /// </summary>
        public decimal sheet_qty { get; set; } = 0; // decimal(18, 2) NOT NULL
        /// <summary>
        /// ╔з║┼
        /// </summary>
        public string pur_lot { get; set; } // varchar(100) NULL
        /// <summary>
        /// ├√╫╓
        /// </summary>
        public string type_name { get; set; } = ""; // nvarchar(50) NULL
        /// <summary>
        /// ╣╪┬Ф└маь©й
        /// </summary>
        public string type_name1 { get; set; } = "";
        /// <summary>
        /// Лд©╒╚╦╩╓╩╨╢╩
        /// </summary>
        public string user_no { get; set; } // varchar(20) NULL
        /// <summary>
        /// ╘┌╝■╒ы©╔╩▒╝Ф
        /// </summary>
        public DateTime create_time { get; set; } // datetime NULL
        /// <summary>
        /// ©╟©щпц©з 0=╖б╙н;1=║е╫Р
        /// </summary>
        public string isfinish { get; set; } // varchar(10) NULL
        /// <summary>
        /// Prod_model pur_lot╨ле╡╜╡SFC_MONITOR.MO.c_item_no╚ф╙─OPUR_PUR.ITEM-NOпоп╫GP1-...
        /// </summary>
        public string prod_model { get; set; } // varchar(50) NULL
        /// <summary>
        /// **╙t┤Х╬╗**  with pur_lot,prod_model
        /// </summary>
        public string isupdate { get; set; } // varchar(10) NULL
        /// <summary>
        /// **╙t┤Х╬╗**  Л┌╝■╚╫▒╛╔з║┼(╢Бх°╜с╣╫)
        /// </summary>
        public string version_lot { get; set; } // varchar(40) NOT NULL
        /// <summary>
        /// ©у©╒╜Н╔╠╧Па╨╘╨┤╪╥
        /// </summary>
        public string cust_item_no { get; set; } // varchar(500) NOT NULL
        /// <summary>
        /// **╙t┤Х╬╗**  ©у©╒MAC
        /// </summary>
        public string citem_rfid_no { get; set; } // varchar(20) NULL
        /// <summary>
        /// **╙t┤Х╬╗**  Л┌╝■MAC
        /// </summary>
        public string citem_rfid_no1 { get; set; } // varchar(20) NULL
        /// <summary>
        /// **╙t┤Х╬╗**  ╫▄╔з╜╒╩§┴┐
        /// </summary>
        public decimal ord_sheet_qty { get; set; } = 0; // decimal(28, 6) NOT NULL
        /// <summary>
        /// The trailing note records the column as NOT NULL, yet this property has no initialiser,
        /// so callers must set it.
        /// </summary>
        public string cust_type { get; set; } // varchar(500) NOT NULL
        /// <summary>
        /// **╙t┤Х╬╗**  Pur_lotйёемempй╕OPUR_PUR.ITEM-NO пц╗ёWMS_COLLECT_SN.isfinish=1
        /// </summary>
        public string item_no { get; set; } // varchar(200) NOT NULL
        /// <summary>
        /// **╙t┤Х╬╗**  Pur_lotйёемempй╕SFC_MONITOR.MO.c_item_no╚ф╙─OPUR_PUR.ITEM-NOпоп╫GP1-...©ф
        /// </summary>
        public string part_name { get; set; } // varchar(100) NOT NULL
        /// <summary>
        /// **╙t┤Х╬╗**  ©и╪в╜Н╠й╧ЬВmogРPSK-C100A BT Module        RealTek BT 5.0 +dual mode MO WMS_COLLECT_SN.isfinish=1
        /// </summary>
        public string part_spec { get; set; } // varchar(500) NULL
        /// <summary>
        /// **╙t┤Х╬╗**  Л┌╝■╚╫▒╛(╝┌╗aTxt╦ы╘В)
        /// </summary>
        public string version1 { get; set; } // varchar(40) NULL
        /// <summary>
        /// ─гй╔╜Рй╩эйс╞Лguth╘ьйфSource╚╦п╩ФW╘╔DSP_OBTBN╙Ц╤мют╨Б╚╒╥╝п╦OV_PRINT_BZ╘в╚ф╙─SN_NO╔Л╜Р╬Те╡(Source╚╦=╜╒╫тпссгпц╗ёwms_collect_sn1.isfinish=1)
        /// </summary>
        public string code_q { get; set; } // nvarchar(80) NULL
        /// <summary>
        /// ©х©й©Д╔уpurlot╨ле╡╜╡LANDETEC.OPUR_PUR.SHEET_LOT╘в╚ф╙─H©Д╔у
        /// </summary>
        public string rise1 { get; set; } // varchar(50) NULL
    }
}
