/*
 * Holds printer lookup data as public static members: model name strings, two code page tables
 * keyed by index, a list of short code strings, and two ways to get the per-model sample file
 * list. GetPrinterInfo reads a DataTable from BLL_PrinterInfo and converts its rows to
 * PrinterInfoModel through ORM. GetPrinterInfo_T builds the same kind of list in memory from fixed
 * entries. None of the fields is readonly, so any code in the assembly can reassign them, and
 * printerName stays null until something sets it.
 */
using System.Collections.Generic;
using UtilityDiagnosticTool.Common.Bll;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    internal static class PrinterConst
    {
        public static string printerName;

        /// <summary>
        /// Returns null, not an empty list, when SelectPrinterInfo gives back null or a table with
        /// no rows, so callers must check for null before iterating. Otherwise the rows are
        /// converted by ORM.DataSetToIList.
        /// </summary>
        public static List<PrinterInfoModel> GetPrinterInfo()
        {
            List<PrinterInfoModel> Model = null;
            System.Data.DataTable dt = new BLL_PrinterInfo().SelectPrinterInfo();

            if (dt != null && dt.Rows.Count > 0)
            {
                Model = ORM.DataSetToIList<PrinterInfoModel>(dt);
            }
            return Model;
        }

        /// <summary>
        /// Builds a new list on every call, so a caller may change it without affecting later
        /// calls. It holds 21 entries, and models share sample files by group: six use the _200
        /// pair, four use the T200PRO pair, ten use the _300 / -300 pair, and CT610 has its own
        /// pair. Names are stored exactly as shown, with mixed casing such as "CT200 Pro" and "T200
        /// PRO", so an exact-match lookup must use the same text.
        /// </summary>
        public static List<PrinterInfoModel> GetPrinterInfo_T()
        {

            return new List<PrinterInfoModel>()
                {
                    new PrinterInfoModel(){ printerName= "CT200-BT",T_sample01 = "TEST 01_200.prn",T_sample02="TEST 02_200.prn"},
                    new PrinterInfoModel(){ printerName= "CT200",T_sample01 = "TEST 01_200.prn",T_sample02="TEST 02_200.prn"},
                    new PrinterInfoModel(){ printerName= "T200",T_sample01 = "TEST 01_200.prn",T_sample02="TEST 02_200.prn"},
                    new PrinterInfoModel(){ printerName= "CS 60pro 200",T_sample01 = "TEST 01_200.prn",T_sample02="TEST 02_200.prn"},
                    new PrinterInfoModel(){ printerName= "T350",T_sample01 = "TEST 01_200.prn",T_sample02="TEST 02_200.prn"},
                    new PrinterInfoModel(){ printerName= "T410",T_sample01 = "TEST 01_200.prn",T_sample02="TEST 02_200.prn"},
                    new PrinterInfoModel(){ printerName= "CT200 Pro",T_sample01 = "TEST 01 T200PRO.prn",T_sample02="TEST 02 T200PRO.prn"},
                    new PrinterInfoModel(){ printerName= "T200 PRO",T_sample01 = "TEST 01 T200PRO.prn",T_sample02="TEST 02 T200PRO.prn"},
                    new PrinterInfoModel(){ printerName= "T210 Pro",T_sample01 = "TEST 01 T200PRO.prn",T_sample02="TEST 02 T200PRO.prn"},
                    new PrinterInfoModel(){ printerName= "CT210 Pro",T_sample01 = "TEST 01 T200PRO.prn",T_sample02="TEST 02 T200PRO.prn"},
                    new PrinterInfoModel(){ printerName= "CT300",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "CT510",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "T300",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "T430",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "T800",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "CS 60pro 300BT",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "T310",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "CT310",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "CT610",T_sample01 = "TEST 01 CT610.prn",T_sample02="TEST 02 CT610.prn"},
                    new PrinterInfoModel(){ printerName= "T420",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                    new PrinterInfoModel(){ printerName= "T460",T_sample01 = "TEST 01_300.prn",T_sample02="TEST 02 -300.prn"},
                };

        }

        public static string T200 = "T200";
        public static string T300 = "T300";
        public static string T350 = "T350";
        public static string T200PRO = "T200 PRO";
        public static string CT200PRO = "CT200 PRO";
        public static string CT200PROBT = "T200 PRO-BT";
        public static string CT200 = "CT200";
		public static string CT200BT = "CT200-BT";
        public static string T310 = "T310";
        public static string CT310 = "CT310";
        /// <summary>
        /// SerialPortHelper looks for Name_B246D in a port's reply with a substring test. Because
        /// "B246DB" contains "B246D", that test also matches a reply naming B246DB.
        /// </summary>
        public static string Name_B246D = "B246D";
        public static string Name_B246DB = "B246DB";

        /// <summary>
        /// Maps the contiguous keys 0 to 45 to display names, 46 entries in all, so the highest key
        /// is Count - 1.
        /// </summary>
        public static Dictionary<int, string> codePageDic = new Dictionary<int, string>()
        {
            {0,"GBK"},
            {1,"Katakana"},
            {2,"PC437(USA)"},
            {3,"PC850(Multilingual) "},
            {4,"PC860(Portuguese)"},
            {5,"PC863(Canadian/French)"},
            {6,"PC865(Nordic)"},
            {7,"PC857(Turkish)"},
            {8,"PC737(Greek)"},
            {9,"ISO8859-7(Greek)"},
            {10,"WPC1252"},
            {11,"PC866(Cyrillic #2)"},
            {12,"PC852(Latin 2)"},
            {13,"PC858(Euro)"},
            {14,"KU42"},
            {15,"TIS11(Thai)"},
            {16,"TIS18(Thai)"},
            {17,"PC720"},
            {18,"WPC775"},
            {19,"PC855(Cyrillic)"},
            {20,"PC862(Hebrew)"},
            {21,"PC864(Arabic)"},
            {22,"ISO8859-2(Latin2)"},
            {23,"ISO8859-15(Latin9)"},
            {24,"WPC1250"},
            {25,"WPC1251(Cyrillic)"},
            {26,"WPC1253"},
            {27,"WPC1254"},
            {28,"WPC1255"},
            {29,"WPC1256"},
            {30,"WPC1257"},
            {31,"WPC1258"},
            {32,"MIK(Cyrillic/Bulgarian)"},
            {33,"CP755(East Europe,Latvian 2)"},
            {34,"Iran"},
            {35,"Iran II"},
            {36,"Latvian"},
            {37,"ISO-8859-1(West Europe)"},
            {38,"ISO-8859-3(Latin 3)"},
            {39,"ISO-8859-4(Baltic)"},
            {40,"ISO-8859-5(Cyrillic)"},
            {41,"ISO-8859-6(Arabic)"},
            {42,"ISO-8859-8(Hebrew)"},
            {43,"ISO-8859-9(Turkish)"},
            {44,"PC856"},
            {45,"ABICOMP"}
        };

        /// <summary>
        /// A second index-to-name table with keys 0 to 28 (29 entries). Names repeat: "Cyrillic" at
        /// 5 and 16, "Greek" at 1 and 18, "Hebrew" at 9 and 20, "Arabic" at 11 and 21. A name
        /// therefore cannot be turned back into a single key, so look entries up by key. Key 19
        /// holds "Turkish " with a trailing space, which is not equal to "Turkish" at 6.
        /// </summary>
        public static Dictionary<int, string> codePageDicT200 = new Dictionary<int, string>()
        {
            {0, "United States" },
            {1, "Greek" },
            {2, "Multilingual" },
            {3, "Greek 1" },
            {4, "Slavic" },
            {5, "Cyrillic" },
            {6, "Turkish" },
            {7, "Portuguese" },
            {8, "Icelandic" },
            {9, "Hebrew" },
            {10, "Canadian/French" },
            {11, "Arabic" },
            {12, "Nordic" },
            {13, "Russian" },
            {14, "Greek 2" },
            {15, "Central Europe" },
            {16, "Cyrillic" },
            {17, "Latin I" },
            {18, "Greek" },
            {19, "Turkish " },
            {20, "Hebrew" },
            {21, "Arabic" },
            {22, "Baltic" },
            {23, "Vietnam" },
            {24, "Japanese Shift-JIS" },
            {25, "Simplified Chinese GBK" },
            {26, "Korean" },
            {27, "Traditional Chinese Big5" },
            {28, "UTF 8" },

        };

        /// <summary>
        /// Each value equals its field name without the SN_ prefix; for example, SN_Q027 holds
        /// "Q027". The fields are not in numeric order: SN_Q279 sits between SN_Q211 and SN_Q232.
        /// </summary>
        public static string SN_Q027 = "Q027";
        public static string SN_Q072 = "Q072";
        public static string SN_Q073 = "Q073";
        public static string SN_Q074 = "Q074";
        public static string SN_Q081 = "Q081";
        public static string SN_Q084 = "Q084";
        public static string SN_Q085 = "Q085";
        public static string SN_Q100 = "Q100";
        public static string SN_Q101 = "Q101";
        public static string SN_Q102 = "Q102";
        public static string SN_Q103 = "Q103";
        public static string SN_Q140 = "Q140";
        public static string SN_Q141 = "Q141";
        public static string SN_Q146 = "Q146";
        public static string SN_Q147 = "Q147";
        public static string SN_Q181 = "Q181";
        public static string SN_Q182 = "Q182";
        public static string SN_Q203 = "Q203";
        public static string SN_Q211 = "Q211";
        public static string SN_Q279 = "Q279";
        public static string SN_Q232 = "Q232";
        public static string SN_Q233 = "Q233";
        public static string SN_Q234 = "Q234";
        public static string SN_Q235 = "Q235";
        public static string SN_Q236 = "Q236";
        public static string SN_Q237 = "Q237";
        public static string SN_Q238 = "Q238";
        public static string SN_Q239 = "Q239";
        public static string SN_Q240 = "Q240";
        public static string SN_Q241 = "Q241";
        public static string SN_Q242 = "Q242";
        public static string SN_Q243 = "Q243";
    }
}
