using System;

namespace UtilityDiagnosticTool.Common.Model
{
    /// <summary>
    /// One row of tb_firmware_version. DAL_erp_FirmwareVersion.Insert writes every property except
    /// id and audit_date.
    /// </summary>
    public class FirmwareVersionModel
    {
        /// <summary>
        /// id int пе╦Щ
        /// </summary>
        public string id
        {
            // Held as a string, while the existing summary gives the column as int. Insert never
            // sends it.
            get;
            set;
        }

        /// <summary>
        /// С╞╫д┬Ч datetime
        /// </summary>
        public DateTime create_time
        {
            get;
            set;
        }

        /// <summary>
        /// ©у©╒╜Н╔╠╧Па╨╘╨┤╪╥ varchar(500)
        /// </summary>
        public string cust_item_no
        {
            get;
            set;
        }

        /// <summary>
        /// ©у©╒╜Н╨╘©я varchar(500)
        /// </summary>
        public string cust_type
        {
            get;
            set;
        }

        /// <summary>
        /// ╔з║┼ varchar(100)
        /// </summary>
        public string pur_lot
        {
            get;
            set;
        }

        /// <summary>
        /// ╧Па╨╘╨┤╪╥ varchar(200)
        /// </summary>
        public string item_no
        {
            get;
            set;
        }

        /// <summary>
        /// ╧Па╨╘├╫╞Ы varchar(lOO)
        /// </summary>
        public string part_name
        {
            get;
            set;
        }

        /// <summary>
        /// ╧Па╨╘╣Ц╫Ф varchar(500)
        /// </summary>
        public string part_spec
        {
            get;
            set;
        }

        /// <summary>
        /// ╫▄╔з╜╒╩§┴┐ decimal
        /// </summary>
        public decimal ord_sheet_qty
        {
            // Decimal, so it binds to the decimal column without a conversion.
            get;
            set;
        }

        /// <summary>
        /// Л┌╝■╚╫▒╛(╝╞╠ф) varchar(40)
        /// </summary>
        public string version
        {
            get;
            set;
        }

        /// <summary>
        /// Л┌╝■╚╫▒╛(╝┌╗aTxt╦ы╘В) varchar(40)
        /// </summary>
        public string version1
        {
            // SelectFirmwareVersionByPurLot matches on this value together with pur_lot, so it
            // must be stored exactly as callers will later pass it.
            get;
            set;
        }
        /// <summary>
        /// ╜з╞╛═╨╨┬└ь╘╨ varchar(500)
        /// </summary>
        public string sheet_sta
        {
            get;
            set;
        }

        /// <summary>
        /// ╔╥┤┼╝├╬▌╬е datetime
        /// </summary>
        public DateTime audit_date
        {
            // Insert does not write this, so it is only ever set by callers.
            get;
            set;
        }
    }
}
