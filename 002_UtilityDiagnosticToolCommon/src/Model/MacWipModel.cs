/*
 * Carries one tb_mac_wip row for DAL_MacWip. Insert writes all seven properties, while UpdateByID
 * matches on id and writes every property except line_code.
 */
using System;

namespace UtilityDiagnosticTool.Common.Model
{
    public class MacWipModel
    {
        public string id
        {
            get;
            set;
        }

        public string pur_lot
        {
            get;
            set;
        }
        public string mac
        {
            get;
            set;
        }
        public DateTime datetime
        {
            get;
            set;
        }
        public string rem
        {
            get;
            set;
        }
        public string version
        {
            get;
            set;
        }
        public string line_code
        {
            get;
            set;
        }
    }
}
